/*
 * Exercises PugAnimations with a PugMovementControllerStub in place of real movement. Start
 * initializes the animations with it, switches it to a run state, hooks a SuperSprite completion
 * callback and builds a list of movement ids. Each Update, a key press or an expired 2.5 s timer
 * plays sprite animation 9 and switches the controller back to run, and a check logs an error
 * unless exactly one packed sprite child is active.
 */
using UnityEngine;

public class PugAnimationsTest : MonoBehaviour
{
    public PugAnimations pugAnimationsToTest;
    public Pug pug;
    public SuperSprite pugSuperSprite;

    private float timeBeforeNewAnimation;
    private PugMovementController m_movementController;
    private PackedSprite[] m_packedSprites;
    private System.Collections.Generic.List<string> m_movementIDs; 

    private void Start()
    {
        m_movementController = new PugMovementControllerStub();
        // Init subscribes PugAnimations to this controller's NewStateEvent.
        pugAnimationsToTest.Init(pug, m_movementController);
        // The true argument includes inactive children, so the count below sees every packed
        // sprite.
        m_packedSprites = pugAnimationsToTest.GetComponentsInChildren<PackedSprite>(true);

        pugSuperSprite.SetAnimCompleteDelegate(AnimCompleteDelegate);
        PugCamera.instance.Init();

        
        m_movementController.ChangeMovementState(new IDOnlyMovementState("run"));

        m_movementIDs = new System.Collections.Generic.List<string>();
        m_movementIDs.Add("bush");
        m_movementIDs.Add("shake");
        m_movementIDs.Add("bounce");
        m_movementIDs.Add("flop");
        m_movementIDs.Add("flopfailground");
        m_movementIDs.Add("flopfail");
        m_movementIDs.Add("slide");
        m_movementIDs.Add("slideair");
        m_movementIDs.Add("jumpup");
        m_movementIDs.Add("jumpup");
        m_movementIDs.Add("balloonending");
        m_movementIDs.Add("freefallending");
        m_movementIDs.Add("freefall");

        m_movementIDs.Add("run");
        m_movementIDs.Add("scamper");
        m_movementIDs.Add("tumble");
        m_movementIDs.Add("tire");

        m_movementIDs.Add("balloonup");
        m_movementIDs.Add("balloonending");
        m_movementIDs.Add("balloondown");
		m_movementIDs.Add("facesmash");
		m_movementIDs.Add("revive");
    }

    private void AnimCompleteDelegate(SuperSprite sprite)
    {
        // Each completed sprite animation restarts the 2.5 s wait.
        timeBeforeNewAnimation = 2.5f;
    }

    
    private void Update()
    {
        timeBeforeNewAnimation -= Time.deltaTime;

        if (Input.anyKeyDown || timeBeforeNewAnimation < 0f)
        {
            Debug.Log("[" + Time.time + this.GetType() + "] Playing anim 9 then Changing movement state to run");
            pugSuperSprite.PlayAnim(9);
            m_movementController.ChangeMovementState(new IDOnlyMovementState("run"));
            timeBeforeNewAnimation = 2.5f;
        }

        int numberOfActivePackedSprites = 0;
        foreach (PackedSprite ps in m_packedSprites)
        {
            if (ps.gameObject.activeSelf)
            {
                numberOfActivePackedSprites++;
            }
        }

        // Any active count other than one is logged together with the total number of sprites.
        if (numberOfActivePackedSprites != 1)
        {
            Debug.LogError("[" + Time.time + "] numberOfActivePackedSprites is " + numberOfActivePackedSprites + ". Total sprites are " + m_packedSprites.Length);
        }

    }
}
