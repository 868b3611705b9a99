/*
 * Base class for the pug's movement states. Each state keeps its own velocity, and the setters
 * here refuse NaN or infinite components. Subclasses take the parent's moveDirection in Init and
 * write it back in Exit, so velocity passes from one state to the next. Static accessors reach the
 * shared pug, its movement controller, character controller and animations.
 */
using UnityEngine;

public abstract class MovementState
{
    #region Properties
    
    public abstract string id { get; }
    
    /// <summary>
    /// Horizontal speed of this state.
    /// </summary>
    public float currentSpeed
    {
        get {return movementDirection.x;}
    }

    /// <summary>
    /// Vector3 is a struct, so the getter returns a copy. States therefore change a local copy and
    /// assign it back.
    /// </summary>
    protected Vector3 movementDirection
    {
        get 
        {
            return m_movementDirection;
        }
        set
        {
            // Each bad component keeps its previous value on its own. For example, setting (NaN,
            // 5, 0) over (3, 2, 1) stores (3, 5, 0).
            Vector3 replacementValue = value;
            
            // We don't want infinity, or NaN because it causes a wacky NaNaNaNaN wormhole.
            if ( float.IsInfinity(replacementValue.x) || float.IsNaN(replacementValue.x) )
            {
                replacementValue.x = m_movementDirection.x;
            }
            if ( float.IsInfinity(replacementValue.y) || float.IsNaN(replacementValue.y) )
            {
                replacementValue.y = m_movementDirection.y;
            }
            if ( float.IsInfinity(replacementValue.z) || float.IsNaN(replacementValue.z) )
            {
                replacementValue.z = m_movementDirection.z;
            }
            m_movementDirection = replacementValue;
        }
    }
    private Vector3 m_movementDirection;
    
    /// <summary>
    /// Writes a single component with the same rule, leaving the other two as they are.
    /// </summary>
    protected float movementDirectionX
    {
        get 
        {
            return m_movementDirection.x;
        }
        set
        {
            float replacementValue = value;
            
            // We don't want infinity, or NaN because it causes a wacky NaNaNaNaN wormhole.
            if ( float.IsInfinity(replacementValue) || float.IsNaN(replacementValue) )
            {
                replacementValue = m_movementDirection.x;
            }
            
            m_movementDirection.x = replacementValue;
        }
    }
    
    protected float movementDirectionY
    {
        get 
        {
            return m_movementDirection.y;
        }
        set
        {
            float replacementValue = value;
            
            // We don't want infinity, or NaN because it causes a wacky NaNaNaNaN wormhole.
            if ( float.IsInfinity(replacementValue) || float.IsNaN(replacementValue) )
            {
                replacementValue = m_movementDirection.y;
            }
            
            m_movementDirection.y = replacementValue;
        }
    }
    
    protected float movementDirectionZ
    {
        get 
        {
            return m_movementDirection.z;
        }
        set
        {
            float replacementValue = value;
            
            // We don't want infinity, or NaN because it causes a wacky NaNaNaNaN wormhole.
            if ( float.IsInfinity(replacementValue) || float.IsNaN(replacementValue) )
            {
                replacementValue = m_movementDirection.z;
            }
            
            m_movementDirection.z = replacementValue;
        }
    }
    
    /// <summary>
    /// Shared by all states. It must be set before any constructor or method that uses parent,
    /// controller or pugAnimations; the Bush and Shake constructors already use it.
    /// </summary>
    public static Pug pug { get; set; }
    
    protected static PugMovementController parent
    {
        get { return pug.movementController; }
    }

    protected static CharacterController controller
    {
        get { return parent.controller; }
    }

    protected static PugAnimations pugAnimations { get { return pug.pugAnimations; } }

    /// <summary>
    /// Looked up through the service locator on every access.
    /// </summary>
    protected PugRunAchievementService achievementService
    {
        get { return ServiceLocator.Get.GetService<PugRunAchievementService>(); }
    }
    
    #endregion

    /// <summary>
    /// Subclasses use Init to take velocity from the parent, FrameUpdate for per-frame movement and
    /// transitions, and Exit to return velocity.
    /// </summary>
    public abstract void Init();
    public abstract void FrameUpdate();
    public virtual void Exit(){}
    
}
