/*
 * Places the camera at the player's position held 8 units back on Z, with each axis clamped to the
 * configured bounds.
 */
using UnityEngine;

public class MoveCam : MonoBehaviour
{
    [SerializeField] private Transform _player;

    [SerializeField] private float _minX, _maxX, _minY, _maxY, _minZ, _maxZ;
    // Update is called once per frame
    void Update()
    {
        float x = Mathf.Clamp(_player.position.x, _minX, _maxX);
        float y = Mathf.Clamp(_player.position.y, _minY, _maxY);
        // Example: a player at z 20 with bounds 0 to 10 gives 12, which is clamped to 10.
        float z = Mathf.Clamp(_player.position.z - 8, _minZ, _maxZ);

        transform.position = new Vector3(x, y, z);
    }
}
