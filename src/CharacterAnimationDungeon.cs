/*
 * Each frame, while the character controller is grounded, sets the animator integer "zou" from the
 * ETCInput axes: 1 if either axis is nonzero, 2 if both are zero; frames in the air leave it
 * unchanged.
 */
using UnityEngine;

public class CharacterAnimationDungeon : MonoBehaviour
{
    CharacterController cc;
    Animator anim;
    // Use this for initialization
    void Start()
    {
        // Searches this object and its children, so both components may sit on a child object.
        cc = gameObject.GetComponentInChildren<CharacterController>();
        anim = gameObject.GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void LateUpdate()
    {

        if (cc.isGrounded)
        {
            if(ETCInput.GetAxis("Vertical")!=0 || ETCInput.GetAxis("Horizontal")!=0)
            {
                anim.SetInteger("zou", 1);
            }
        }
        

        if (cc.isGrounded)
        {
            if (ETCInput.GetAxis("Vertical") == 0 && ETCInput.GetAxis("Horizontal") == 0)
            {
                anim.SetInteger("zou", 2);
            }
          
        }
    }
}
