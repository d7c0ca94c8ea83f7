using UnityEngine;

// status for a cell instactiate
public enum AmaDemoPadControlStatus{
    Unknow,         // default
    Start,          // on create
    Active,         // on Active
    Death,          // on Dead
}


public class AmaDemoPadControl : MonoBehaviour
{
    [SerializeField] GameObject lightObject = null;
    [SerializeField] Animator animator = null;    

    /// <summary>
    /// The light stays on until OnRelease for the same pad.
    /// </summary>
    public void OnPress(){
        lightObject.SetActive(true);
    }
    public void OnRelease(){
        lightObject.SetActive(false);
    }
    /// <summary>
    /// Animator triggers "Press" and "Wrong" must exist in the pad's controller.
    /// </summary>
    public void OnPerfect(){
        animator.SetTrigger("Press");
    }
    public void OnMiss(){
        animator.SetTrigger("Wrong");
    }
}
