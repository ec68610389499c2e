// Stand-in for the GUI Animator asset: MoveIn and MoveOut run over their duration on the frame loop and
// then call the completion hooks (Anim_In_AllComplete / Anim_Out_AllComplete). Nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum eGUIMove { Self, SelfAndChildren }
public enum ePosMoveIn { ParentPosition, From_LeftScreenEdge, From_RightScreenEdge, From_TopScreenEdge, From_BottomScreenEdge }
public enum ePosMoveOut { ParentPosition, To_LeftScreenEdge, To_RightScreenEdge, To_TopScreenEdge, To_BottomScreenEdge }

public class GUIAnimSystem : MonoBehaviour
{
    static GUIAnimSystem instance;
    public static GUIAnimSystem Instance { get { if (instance == null) instance = new GameObject("GUIAnimSystem").AddComponent<GUIAnimSystem>(); return instance; } }
    public float m_GUISpeed = 1f;
    public bool m_AutoAnimation = true;

    /// <summary>Moves in the transform's animated elements, and those of its children when recursive.</summary>
    public void MoveIn(Transform trans, bool isRecursive)
    {
        foreach (GUIAnim a in isRecursive ? trans.GetComponentsInChildren<GUIAnim>(true) : trans.GetComponents<GUIAnim>()) a.MoveIn();
    }
}

public class GUIAnim : MonoBehaviour
{
    // m_MoveIn.Done: the move-in has completed and no move has started since.
    [System.Serializable] public class cMoveIn { public bool Enable = true; public ePosMoveIn MoveFrom = ePosMoveIn.From_LeftScreenEdge; public float Delay; public float Time = 0.5f; public bool Done; }
    [System.Serializable] public class cMoveOut { public bool Enable = true; public ePosMoveOut MoveTo = ePosMoveOut.To_RightScreenEdge; public float Delay; public float Time = 0.5f; }
    [System.Serializable] public class cLoop { public bool Enable; public float Delay; public float Time = 1f; }

    public cMoveIn m_MoveIn = new cMoveIn();
    public cMoveOut m_MoveOut = new cMoveOut();
    public cLoop m_ScaleLoop = new cLoop();
    public cLoop m_RotationLoop = new cLoop();
    public cLoop m_FadeLoop = new cLoop();
    int run;

    /// <summary>True while a move is under way.</summary>
    public bool IsAnimating { get; private set; }

    void Awake() { Anim_Awake(); }
    void Start() { Anim_Start(); }

    public void MoveIn() { MoveIn(eGUIMove.Self); }
    public void MoveOut() { MoveOut(eGUIMove.Self); }

    public void MoveIn(eGUIMove how)
    {
        foreach (GUIAnim a in Targets(how)) a.Play(true);
    }

    public void MoveOut(eGUIMove how)
    {
        foreach (GUIAnim a in Targets(how)) a.Play(false);
    }

    IEnumerable<GUIAnim> Targets(eGUIMove how)
    {
        return how == eGUIMove.Self ? new[] { this } : GetComponentsInChildren<GUIAnim>(true).Distinct();
    }

    void Play(bool moveIn)
    {
        int id = ++run;
        IsAnimating = true;
        m_MoveIn.Done = false;
        if (moveIn) { Anim_In_Move(); Anim_In_Rotate(); Anim_In_Scale(); Anim_In_Fade(); }
        else { Anim_Out_Move(); Anim_Out_Rotate(); Anim_Out_Scale(); Anim_Out_Fade(); }
        float speed = GUIAnimSystem.Instance.m_GUISpeed > 0 ? GUIAnimSystem.Instance.m_GUISpeed : 1f;
        float span = (moveIn ? m_MoveIn.Delay + m_MoveIn.Time : m_MoveOut.Delay + m_MoveOut.Time) / speed;
        Player.Schedule(span, () =>
        {
            if (id != run || !this) return;
            IsAnimating = false;
            m_MoveIn.Done = moveIn;
            if (moveIn) { Anim_In_MoveComplete(); Anim_In_RotateComplete(); Anim_In_ScaleComplete(); Anim_In_FadeComplete(); Anim_In_AllComplete(); }
            else { Anim_Out_MoveComplete(); Anim_Out_RotateComplete(); Anim_Out_ScaleComplete(); Anim_Out_FadeComplete(); Anim_Out_AllComplete(); }
        });
    }

    /// <summary>Back to the state before moving in; a move under way no longer completes.</summary>
    public void Reset()
    {
        run++;
        IsAnimating = false;
        m_MoveIn.Done = false;
    }

    public virtual void Anim_Awake() { }
    public virtual void Anim_Start() { }
    public virtual void Anim_In_Move() { }
    public virtual void Anim_In_MoveComplete() { }
    public virtual void Anim_In_Rotate() { }
    public virtual void Anim_In_RotateComplete() { }
    public virtual void Anim_In_Scale() { }
    public virtual void Anim_In_ScaleComplete() { }
    public virtual void Anim_In_Fade() { }
    public virtual void Anim_In_FadeComplete() { }
    public virtual void Anim_In_AllComplete() { }
    public virtual void Anim_Out_Move() { }
    public virtual void Anim_Out_MoveComplete() { }
    public virtual void Anim_Out_Rotate() { }
    public virtual void Anim_Out_RotateComplete() { }
    public virtual void Anim_Out_Scale() { }
    public virtual void Anim_Out_ScaleComplete() { }
    public virtual void Anim_Out_Fade() { }
    public virtual void Anim_Out_FadeComplete() { }
    public virtual void Anim_Out_AllComplete() { }
    public virtual void Anim_Idle_RotationLoop(float delay) { }
    public virtual void Anim_Idle_StopRotationLoop() { }
    public virtual void Anim_Idle_ScaleLoop(float delay) { }
    public virtual void Anim_Idle_StopScaleLoop() { }
    public virtual void Anim_Idle_FadeLoop(float delay) { }
    public virtual void Anim_Idle_StopFadeLoop() { }
}

/// <summary>The asset's own animated element: a GUIAnim whose AnimDone runs once when a move completes.</summary>
public class GEAnim : GUIAnim
{
    public delegate void AnimDoneDelegate();
    public AnimDoneDelegate AnimDone;

    public override void Anim_In_AllComplete() { Done(); }
    public override void Anim_Out_AllComplete() { Done(); }

    void Done()
    {
        AnimDoneDelegate done = AnimDone;
        AnimDone = null;
        if (done != null) done();
    }
}
