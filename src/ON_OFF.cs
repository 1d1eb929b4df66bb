/*
 * Moves a platform toward one of two points depending on whether something is inside this trigger,
 * and sets the animator's luk flag to match.
 */
using UnityEngine;

public class ON_OFF : MonoBehaviour
{
    [SerializeField] private Transform _platform;

    /// <summary>
    /// Needs at least two entries: index 1 is used while the trigger is occupied and index 0
    /// otherwise.
    /// </summary>
    [SerializeField] private Transform[] _point;

    private int _currentPointIndex;

    [SerializeField] private float _speed;

    [SerializeField] private bool _OnButten;

    [SerializeField] private Animator _animator;


    // Update is called once per frame
    void Update()
    {
        Transform targetPoint = _point[_currentPointIndex];

        if (_OnButten == true)
        {
            _currentPointIndex = 1;
        }
        else if (_OnButten == false)
        {
            _currentPointIndex = 0;
        }


        // MoveTowards limits each frame's step to _speed times deltaTime and stops exactly on the
        // point.
        _platform.position = Vector3.MoveTowards(_platform.position, targetPoint.position, _speed * Time.deltaTime);

    }

    /// <summary>
    /// Any collider counts, because there is no tag check.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        _OnButten = true;
        _animator.SetBool("luk", true);

    }
    private void OnTriggerExit(Collider other)
    {
        _OnButten = false;
        _animator.SetBool("luk", false);
    }
}
