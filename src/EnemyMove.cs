/*
 * Moves this object toward igrok while it is closer than distance, otherwise back toward point,
 * each at its own speed per second.
 */
using UnityEngine;

public class EnemyMove : MonoBehaviour
{
    public Transform igrok;
    public Transform point;
    public int distance;
    public float speed;
    public float speedHouse;

    private void Update()
    {
        // The test is strictly less than, so at exactly distance the object heads back toward
        // point.
        if (Vector3.Distance(transform.position, igrok.transform.position) < distance)
        {
            transform.position = Vector3.MoveTowards(transform.position, igrok.transform.position, speed * Time.deltaTime);

        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, point.transform.position, speedHouse * Time.deltaTime);
        }
    }
}
