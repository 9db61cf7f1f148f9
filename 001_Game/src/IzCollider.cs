/*
 * Declares Unity's trigger, collision and controller-hit callback signatures as an interface to
 * implement.
 */
using UnityEngine;

/**
 * @ClassName IzCollider 
 * @Brief 碰撞触发添加
*/
public interface IzCollider
{
    void OnTriggerEnter(Collider kOther);
    void OnTriggerStay(Collider kOther);
    void OnTriggerExit(Collider kOther);
    void OnCollisionEnter(Collision kCol);
    void OnControllerColliderHit(ControllerColliderHit hit);
}
