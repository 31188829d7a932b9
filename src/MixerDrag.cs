/*
 * Lets the player drag a mixing tool, either a mixer or a spoon, within a clamped rectangle. While
 * the tool is strictly inside that rectangle, a mixing animation plays at normal speed and, for a
 * mixer, the tool's own animator runs too. Touching an edge or releasing the tool freezes the
 * animation and stops the drag sound. Each drag frame inside the area checks whether the current
 * clip has played through. The first time it has, the tool triggers the next step via the
 * ObjectCall shared with DragForEggs, removes its own MixerDrag component, optionally plays
 * particles and a cheer, and slides to local x 10.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using System;
using static DragForEggs;

[RequireComponent(typeof(BoxCollider))]
public class MixerDrag : MonoBehaviour {
    [Header("Area for mixer ")]
    [Header("First x for minimum Value and second one for max value. and same as for YArea")]
    public Vector2 XArea;
    public Vector2 YArea;
    [Header("Mixing Layer Animation Bool Name")]
    public string boolName;
    public Animator anim;
    Vector3 screenPoint;
    Vector3 offset;
    public enum MixerTyper { Mixer, Spoon, none };
    public MixerTyper type;
	/// <summary>
	/// Uses the ObjectCall enum imported from DragForEggs with the static using directive.
	/// </summary>
	public ObjectCall call;
	AnimationEvent _AnimateEv;
	AnimationClip _aniclip;
	Animation _animtion;
	public AnimatorStateInfo _animationStateinfo;
    [Header("Mixer Animator and Boolean")]
    public string boolNameMixer;

    public Animator animMixer;

    #region UnityEvent
    /// <summary>
    /// 对象按下时触发的事件
    /// </summary>
    public event Action ActionDownEvent;
    /// <summary>
    /// 对象移动时触发的事件
    /// </summary>
    public event Action ActionMoveEvent;
    /// <summary>
    /// 对象抬起后触发的事件
    /// </summary>
    public event Action ActionUpEvent;
    #endregion
    #region Object Next Call Method
    [Header("Function Calling")]
    public GameObject reciverObject;
    public string MethodName;
    [Header("itemCalling Calling")]
    public GameObject nextItem;
    public Vector2 itemPos;
    #endregion
    #region Particle

    [Header("If Play Particle on The End of Activity")]
    public ParticleSystem partic;
    public bool isPlay;
    #endregion
    #region Item Sound
    public bool isItemSoundPlay;
    public AudioClip soundClip;
    #endregion
    private void Awake()
    {
        // anim needs a controller with at least one clip, because index 0 is read here.
        _aniclip = anim.runtimeAnimatorController.animationClips[0];
        oneTimeonly = false;
    }
    bool oneTimeonly=false;
    /// <summary>
    /// Called only from OnMouseDrag while the tool is inside the area, so completion is detected
    /// only while it is being dragged there.
    /// </summary>
    public void AnimationStateCheck()
    {
        _animationStateinfo = anim.GetCurrentAnimatorStateInfo(0);
        AnimatorClipInfo[] clipInfo = anim.GetCurrentAnimatorClipInfo(0);
        if (clipInfo.Length > 0)
        {
            float clipLength = clipInfo[0].clip.length;
            float animTime = _animationStateinfo.normalizedTime;
            float timePlayed;
            // Clip length times normalized time is the elapsed play time. For a 2 second clip at
            // normalized time 1.0, this gives 2, which meets the clip length and marks the mix as
            // done.
            timePlayed = clipLength * animTime; // to Know the Animation time
            if (!oneTimeonly && timePlayed >= clipLength)
            {
                oneTimeonly = true;
                if (call == ObjectCall.ItemCall)
                {
                    nextItem.transform.DOLocalMove(itemPos, 1f).SetDelay(1);
                }
                else if (call == ObjectCall.MethodCall)
                {
                    reciverObject.SendMessage(MethodName);
                }
                if (type == MixerTyper.Spoon)
                {
                    // Spoon or mixer, the tool removes its own MixerDrag component, this
                    // one, which ends further drag handling.
                    Destroy(gameObject.GetComponent(typeof(MixerDrag))); //Destroy Mixer Spoon  object component if object already done its work
                }
                else if (type == MixerTyper.Mixer)
                {
                    // Destroy takes effect at the end of the frame, so the particle, sound and
                    // slide steps below still run.
                    Destroy(gameObject.GetComponent(typeof(MixerDrag))); //Destroy Mixer Spoon  object component if object already done its work
                }

                if (isPlay)
                {
                    partic.Play();
                    SoundManager.PlaySfx("YeahKids");
                }
                // Slides the tool to local x 10 over one second.
                gameObject.transform.DOLocalMoveX(10,1);
            }
        }
    }

    void OnMouseDown()
    {
        // screenPoint is not assigned in this class, so the screen depth used here is 0.
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        Cursor.visible = true;

        if (ActionDownEvent != null)
        {
            ActionDownEvent();
        }
    }

    void OnMouseDrag()
    {
        Vector3 mouseScreenPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        Vector3 objScreenPoint = Camera.main.ScreenToWorldPoint(mouseScreenPos) + offset;

        // Clamping keeps the tool inside the rectangle and on z = 0. A clamped position sits
        // exactly on an edge and fails the strict checks below: with XArea (-3, 3) and the pointer
        // at x = 5, x becomes 3 and mixing pauses.
        transform.position = new Vector3(Mathf.Clamp(objScreenPoint.x, XArea.x, XArea.y), Mathf.Clamp(objScreenPoint.y, YArea.x, YArea.y), 0);
        if (ActionMoveEvent != null)
        {
            ActionMoveEvent();
        }
        if (gameObject.transform.position.x > XArea.x)
        {
            if (gameObject.transform.position.y > YArea.x)
            {
                if (gameObject.transform.position.x < XArea.y)
                {
                    if (gameObject.transform.position.y < YArea.y)
                    {
                        // Speed 1 resumes the paused playback and the bool drives the mixing
                        // state. The speed 0 branches below freeze it.
                        anim.speed = 1;
                        anim.SetBool(boolName, true);
                        if (type == MixerTyper.Mixer)
                        {
                            animMixer.SetBool(boolNameMixer, true);
                        }
                        AnimationStateCheck();
                        if (isItemSoundPlay && soundClip!=null)
                        {
                            // Called on every drag frame inside the area. StopSfxNow silences it
                            // when the tool reaches an edge or is released.
                            SoundManager.PlaySfxInDrag(soundClip);
                        }
                        return;
                    }
                }
            }
        }
        anim.speed = 0;
        anim.SetBool(boolName, false);
        if (type == MixerTyper.Mixer)
        {
            animMixer.SetBool(boolNameMixer, false);
        }
        if (isItemSoundPlay && soundClip != null)
        {
            SoundManager.StopSfxNow();
        }

    }
    void OnMouseUp()
    {

        Cursor.visible = true;
        if (ActionUpEvent != null)
        {
            ActionUpEvent();
        }
        // Releasing the tool freezes the animation the same way leaving the area does.
        anim.speed = 0;
        anim.SetBool(boolName, false);
        if (type == MixerTyper.Mixer)
        {
            animMixer.SetBool(boolNameMixer, false);
        }
        if (isItemSoundPlay && soundClip != null)
        {
            SoundManager.StopSfxNow();
        }
    }

}
