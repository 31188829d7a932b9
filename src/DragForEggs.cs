/*
 * Lets the player drag an egg sprite with the mouse and crack it into a bowl. A release strictly
 * inside the XArea/YArea rectangle tweens the egg to ItemPositionInArea and then runs a timed
 * crack sequence. A release anywhere else tweens it back to ItemOldPosToGoBack. The crack sequence
 * swaps the sprite, briefly shows EggLayerScale, grows materialInBowl to full scale, hides the egg
 * and moves it away. It then calls CompleteCheck, which starts the next step once: it moves
 * nextItem, sends MethodName to reciverObject, or does neither, and it can also play particles.
 * The down, move and up events are raised for outside listeners on every press, drag frame and
 * release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(BoxCollider))]
public class DragForEggs : MonoBehaviour
{
    /// <summary>
    /// When true, Start tweens the egg from its scene placement to ItemOldPosToGoBack after a 0.5
    /// second delay, so the same position serves as both entry point and return point.
    /// </summary>
    public bool isIAmFirst;
    [Header("First x for minimum Value and second one for max value. and same as for YArea")]
    public Vector2 XArea;
    public Vector2 YArea;
    [Space(5)]
    [Header("Bowl Positions")]
    public Sprite EggBreak;
    public GameObject EggLayerScale;
    int totalTurns;
    [Space(5)]
   
    public GameObject materialInBowl;

    public Vector3 ItemPositionInArea;
    public Vector3 ItemOldPosToGoBack;

    [Space(5)]
    public bool isPlayMusicAndParticles;
    public AudioClip eggCrackSound;

    #region Object Next Call Method
    /// <summary>
    /// Selects what CompleteCheck triggers. With none, only the optional particle effect runs.
    /// </summary>
    public enum ObjectCall { ItemCall, MethodCall, none }
    public ObjectCall call;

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
    #region Scale Item
    public bool ItemScaleToHint;
    #endregion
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
    Vector3 screenPoint;
    Vector3 offset;
    /// <summary>
    /// Guards CompleteCheck so the next step starts at most once per component, however many times
    /// it is called.
    /// </summary>
    bool oneTimeonly = false;
    Camera camera;
    int waterComplete;
    int oilComplete;
    private void Awake()
    {
        camera = Camera.main;
    }
    void Start()
    {

        if (isIAmFirst)
        {
            gameObject.transform.DOLocalMove(ItemOldPosToGoBack, 1f).SetDelay(0.5f);
        }
        if (ItemScaleToHint)
        {
            // The hint pulse adds 0.1 to the x and y scale and sets the z scale to 0, then loops
            // forever as a yoyo. OnMouseDown pauses it.
            Vector3 n = gameObject.transform.localScale;
            n = new Vector3(n.x + 0.1f, n.y + 0.1f, 0);
            gameObject.transform.DOScale(n, 1f).SetEase(Ease.InCirc, 1f, 1f).SetLoops(-1, LoopType.Yoyo);
        }
        camera = Camera.main;
    }

    void OnMouseDown()
    {
        // Records the gap between the object and the pointer's world point so the grab point stays
        // under the cursor while dragging.
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        Cursor.visible = true;

        if (ActionDownEvent != null)
        {
            ActionDownEvent();
        }
        if (ItemScaleToHint)
        {
            gameObject.transform.DOPause();
        }
    }
    bool isDragWork = true;
    void OnMouseDrag()
    {
        Vector3 mouseScreenPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        Vector3 objScreenPoint = Camera.main.ScreenToWorldPoint(mouseScreenPos) + offset;
        // The drag always places the egg at world z = 4, whatever its starting depth.
        Vector3 vec3 = new Vector3(objScreenPoint.x, objScreenPoint.y, 4f);
        if (ActionMoveEvent != null)
        {
            ActionMoveEvent();
        }
        // Cleared after a successful drop, so later drags neither move the egg nor re-run the drop
        // test in OnMouseUp.
        if (isDragWork)
            transform.position = vec3;


    }
    void OnMouseUp()
    {
        Cursor.visible = true;

        if (ActionUpEvent != null)
        {
            ActionUpEvent();
        }
        if (isDragWork)
        {
            // The four nested checks together mean the egg is strictly inside the rectangle, with
            // XArea.x and YArea.x as minimums and XArea.y and YArea.y as maximums.
            if (gameObject.transform.position.x > XArea.x)
            {
                if (gameObject.transform.position.y > YArea.x)
                {
                    if (gameObject.transform.position.x < XArea.y)
                    {
                        if (gameObject.transform.position.y < YArea.y)
                        {
                            gameObject.transform.DOLocalMove(ItemPositionInArea, 1f, false).OnComplete(CrackTheEgg);
                            // Set before the one-second tween finishes so that no further drag can
                            // interrupt it. The return skips the fallback return tween below.
                            isDragWork = false;
                            return;
                        }
                    }
                }
            }

            // A release outside the area snaps the egg back in half a second.
            gameObject.transform.DOLocalMove(ItemOldPosToGoBack, 0.5f);
        }
    }

    void CrackTheEgg()
    {
        StartCoroutine(Co_CrackEgg());
        if (isPlayMusicAndParticles)
        {
            SoundManager.PlaySfxClip(eggCrackSound);
        }
    }
    /// <summary>
    /// Steps are 0.2 seconds apart: broken sprite, then layer shown and bowl material grown over
    /// 0.5 seconds, then egg hidden, then layer hidden, egg moved off and completion triggered.
    /// </summary>
    IEnumerator Co_CrackEgg()
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = EggBreak;
        yield return new WaitForSeconds(0.2f);
        EggLayerScale.SetActive(true);
        SoundManager.PlaySfx(eggCrackSound);
        materialInBowl.transform.DOScale(Vector3.one, 0.5f);
        yield return new WaitForSeconds(0.2f);
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
        yield return new WaitForSeconds(.2f);
        EggLayerScale.SetActive(false);
        OutOfTheScene();
        CompleteCheck();
    }
    void OutOfTheScene()
    {
        // Sends the egg to local (50, 50, 50) over half a second.
        gameObject.transform.DOLocalMove(new Vector3(50f, 50f, 50f), 0.5f);
    }
    void CallNext()
    {
        gameObject.transform.DOLocalMove(new Vector3(50f, 50f, 50f), 0.5f);
    }
    public void CompleteCheck()
    {
        if (!oneTimeonly)
        {
            oneTimeonly = true;
            if (call == ObjectCall.ItemCall)
            {
                // itemPos is a Vector2, so the target's local z becomes 0. The move starts after a
                // one-second delay.
                nextItem.transform.DOLocalMove(itemPos, 1f).SetDelay(1);
            }
            else if (call == ObjectCall.MethodCall)
            {
                reciverObject.SendMessage(MethodName);
            }

            if (isPlay)
            {
                // partic must be assigned whenever isPlay is set.
                partic.Play();
          
            }
        }
    }
}
