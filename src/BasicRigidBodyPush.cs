/*
 * Lets a CharacterController shove non-kinematic rigidbodies on the chosen layers with a
 * horizontal impulse along its move direction, only when canPush is set.
 */
using UnityEngine;

public class BasicRigidBodyPush : MonoBehaviour
{
    public LayerMask pushLayers;
    public bool canPush;
    [Range(0.5f, 5f)]
    public float strength = 1.1f;

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (canPush) PushRigidBodies(hit);
    }

    void PushRigidBodies(ControllerColliderHit hit)
    {
        var body = hit.collider.attachedRigidbody;

        
        if (body == null || body.isKinematic)
        {
            return;
        }

        
        var bodyLayerMask = 1 << body.gameObject.layer;

        
        if ((bodyLayerMask & pushLayers.value) == 0)
        {
            return;
        }

       
        // Skips hits while moving mostly downward, such as standing on the body, where y is below
        // -0.3.
        if (hit.moveDirection.y < -0.3f)
        {
            return;
        }

        
        Vector3 pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);

        
        body.AddForce(pushDir * strength, ForceMode.Impulse);
    }
}
