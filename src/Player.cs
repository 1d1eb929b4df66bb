/*
 * Moves the object each frame from the keyboard axes, at double speed while Left Shift is held,
 * and jumps with Space through its Rigidbody.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField] private float _speed;
    [SerializeField] private float _sensivity;
    [SerializeField] private float _force;

    Rigidbody _rb;

    private void Awake()
    {
        Cursor.lockState = CursorLockMode.Locked;
        _rb = GetComponent<Rigidbody>();
    }

    private void Update()
    {

        float xMove = Input.GetAxisRaw("Horizontal");
        float zMove = Input.GetAxisRaw("Vertical");

        Vector3 dir = new Vector3(xMove, 0, zMove);

        // Raw axes are -1, 0 or 1, so a diagonal (1,0,1) has length about 1.41. Normalizing gives
        // about (0.71,0,0.71), the same speed as moving straight.
        dir.Normalize();

        if (Input.GetKey(KeyCode.LeftShift))
        {
            // Translate works in local space by default, so movement follows the object's facing.
            gameObject.transform.Translate(dir * _speed * 2 * Time.deltaTime);
        }
        else { gameObject.transform.Translate(dir * _speed * Time.deltaTime); }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            _rb.AddForce(new Vector3(0f, _force, 0f), ForceMode.Impulse);
        }

    }
}
