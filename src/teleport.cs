/*
 * While a Player-tagged collider is inside this trigger, pressing E moves it to _pointTeleport.
 */
using UnityEngine;

public class teleport : MonoBehaviour
{
    //ссылка на точку телепорта 
    public Transform _pointTeleport;

    private Collider _player;

    //метод для переноса обьектов 
    private void Update()
    {
        if (_player != null)
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                _player.transform.position = _pointTeleport.position;
            }
        }
    }

    /// <summary>
    /// Remembers the tagged collider on every physics step it stays inside; Update reads it.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            _player = other;
        }
    }

    /// <summary>
    /// Clears only for the remembered collider, so other objects leaving do not drop the player.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other == _player)
        {
            _player = null;
        }
    }
}
