/*
 * Switches a character between its animated body and a limp ragdoll. While ragdolled the Animator
 * is off; set back to false, it turns the Animator on again, which stands the character up, and
 * sends ToLive so the character's own script resumes what it was doing.
 */
using UnityEngine;

public class RagdollHelper : MonoBehaviour
{
    bool isRagdolled;

    public bool ragdolled
    {
        get { return isRagdolled; }
        set
        {
            isRagdolled = value;
            GetComponent<Animator>().enabled = !value;
            if (!value)
            {
                SendMessage("ToLive");
            }
        }
    }
}
