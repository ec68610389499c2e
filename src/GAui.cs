/*
 * Extends GUIAnim with a one-shot completion callback. AnimDone is invoked when all in-animations
 * or all out-animations finish, and it is then cleared. Most other overrides just forward to the
 * base. Anim_Start, Update and the per-step Complete hooks are left empty.
 */
using UnityEngine;
using UnityEngine.UI;
using ElroLin;

public class GAui : GUIAnim
{
    public delegate void AnimDoneDelegate();
    private AnimDoneDelegate mAnimDone;
    /// <summary>
    /// The setter stores the delegate as given. Plain assignment replaces any earlier handler,
    /// while += combines handlers that all run on completion.
    /// </summary>
    public AnimDoneDelegate AnimDone
    {
        get { return mAnimDone; }
        set
        {
            mAnimDone = value;
        }
    }

    #region GUIAnim Events Implement
    /// <summary>
    /// The base call is kept so that GUIAnim's own awake handling still runs.
    /// </summary>
    public override void Anim_Awake()
    {
        base.Anim_Awake();
    }

    /// <summary>
    /// This empty override means the base Anim_Start is never run.
    /// </summary>
    public override void Anim_Start()
    {

    }

    void Update()
    {

    }


    public override void Anim_In_Move()
    {
        base.Anim_In_Move();
    }
    /// <summary>
    /// The per-step complete hooks are empty and skip their base versions; only the AllComplete
    /// hooks act.
    /// </summary>
    public override void Anim_In_MoveComplete()
    {

    }

    public override void Anim_In_Rotate()
    {
        base.Anim_In_Rotate();
    }
    public override void Anim_In_RotateComplete()
    {

    }

    public override void Anim_In_Scale()
    {
        base.Anim_In_Scale();
    }
    public override void Anim_In_ScaleComplete()
    {

    }

    public override void Anim_In_Fade()
    {
        base.Anim_In_Fade();
    }
    public override void Anim_In_FadeComplete()
    {

    }

    public override void Anim_In_AllComplete()
    {
        if (AnimDone != null) AnimDone();
        // AnimDone is cleared after the call, so each handler fires only once. Any handler the
        // callback assigns during the call is wiped here too.
        AnimDone = null;
    }

    public override void Anim_Out_Move()
    {
        base.Anim_Out_Move();
    }
    public override void Anim_Out_MoveComplete()
    {

    }

    public override void Anim_Out_Rotate()
    {
        base.Anim_Out_Rotate();
    }
    public override void Anim_Out_RotateComplete()
    {

    }

    public override void Anim_Out_Scale()
    {
        base.Anim_Out_Scale();
    }
    public override void Anim_Out_ScaleComplete()
    {

    }

    public override void Anim_Out_Fade()
    {
        base.Anim_Out_Fade();
    }
    public override void Anim_Out_FadeComplete()
    {

    }

    /// <summary>
    /// This matches the in-animation path, so a pending AnimDone is used by whichever AllComplete
    /// hook runs next.
    /// </summary>
    public override void Anim_Out_AllComplete()
    {
        if (AnimDone != null) AnimDone();
        AnimDone = null;
    }

    public override void Anim_Idle_RotationLoop(float delay)
    {
        base.Anim_Idle_RotationLoop(delay);
    }
    public override void Anim_Idle_StopRotationLoop()
    {
        base.Anim_Idle_StopRotationLoop();
    }

    public override void Anim_Idle_ScaleLoop(float delay)
    {
        base.Anim_Idle_ScaleLoop(delay);
    }
    public override void Anim_Idle_StopScaleLoop()
    {
        base.Anim_Idle_StopScaleLoop();
    }


    public override void Anim_Idle_FadeLoop(float delay)
    {
        base.Anim_Idle_FadeLoop(delay);
    }
    public override void Anim_Idle_StopFadeLoop()
    {
        base.Anim_Idle_StopFadeLoop();
    }
    #endregion GUIAnim Events Implement
}
