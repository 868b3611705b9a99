/*
 * Flies the pug along a sine wave at 4.5 times run speed, setting the transform directly rather
 * than calling CharacterController.Move, so collisions play no part. Init records the starting
 * height and turns on the terrain's boost mode. Each frame it advances x and the sine phase. When
 * the static end flag is set, it switches boost mode off, hands its velocity back to the parent
 * and calls the parent's Normalize.
 */
using UnityEngine;

public class BoyBoostMovementState : MovementState
{

    private GameObject pugGO;
    private PugMovementController m_parent;
    /// <summary>
    /// Sine phase in radians. It grows at 6 per second, so one full wave lasts about 1.05 seconds.
    /// </summary>
    private float sineT = 0f;
    private float initialY;
    private CharacterController m_controller;
    private Vector3 target;

    public BoyBoostMovementState(PugMovementController parent, CharacterController controller)
    {
        m_parent = parent;
        m_controller = controller;
    }

    public override string id
    {
        get
        {
            return "boyboost";
        }
    }
        
    public override void Init()
    {
        // The flag is static, so it is shared by every instance. It is cleared here so that an
        // earlier boost's ending does not end this one at once.
        end = false;
        movementDirection = m_parent.moveDirection;
        movementDirectionX = SettingsService.Instance.pugSettings.runSpeed * 4.5f;
        movementDirectionY = 0;

        pugGO = m_controller.gameObject;
        initialY = pugGO.transform.position.y;

        TerrainManager.instance.BoyBoost(true);
    }

    public override void FrameUpdate()
    {
        Vector3 curPos = new Vector3();

        curPos.x = pugGO.transform.position.x + movementDirectionX * Time.deltaTime;
        // 14 * 14 gives an amplitude of 196 units above and below the height at which the boost
        // started.
        curPos.y = initialY + (14f*14f) * Mathf.Sin(sineT);

        sineT += 6f * Time.deltaTime;
        curPos.z = 0f;

        pugGO.transform.position = curPos;

        // The end branch does not change state itself and runs on every frame while end stays
        // true.
        if (end)
        {
            pugGO.transform.position -= new Vector3(0f, 0f, pugGO.transform.position.z);
            TerrainManager.instance.BoyBoost(false);
            m_parent.moveDirection = movementDirection;
            m_parent.Normalize();
        }
    }

    /// <summary>
    /// This state only clears and reads the flag. Setting it to true finishes the boost.
    /// </summary>
    public static bool end = false;

}
