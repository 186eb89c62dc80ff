/*
 * Moves the object along its local x axis at _speed units per second and flips x to the opposite
 * sign once its magnitude passes _bound.
 */
using UnityEngine;

public class CloudMove : MonoBehaviour
{
    [SerializeField]
    private float _bound = 8;
    [SerializeField]
    private float _speed = -0.1f;
    
    private void Update()
    {
        Vector3 delta = transform.localPosition;
        delta.x += _speed * Time.deltaTime;
        
        if (Mathf.Abs(delta.x) > _bound)
            delta.x = -delta.x;

        transform.localPosition = delta;
    }
}
