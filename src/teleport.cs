using UnityEngine;

public class teleport : MonoBehaviour
{
    //ссылка на точку телепорта 
    public Transform _pointTeleport;

    //метод для переноса обьектов 
    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                other.transform.position = _pointTeleport.position;
            }
        }
    }
}
