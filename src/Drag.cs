/*
 * Moves the object under the mouse while keeping the grab offset, then runs steps chosen by the
 * object's own name: tilting and returning tools, growing and fading named sprites, filling a bar
 * and playing sounds. The three mouse callbacks each raise their matching event for subscribers. A
 * mixing or filling task ends by destroying this Drag component, which stops later mouse
 * callbacks, so those branches show the cursor themselves or call OnMouseUp directly.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// Unity sends the OnMouse callbacks only to objects with a collider, so one is added when missing.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class Drag : MonoBehaviour {

    /// <summary>
    /// Never assigned here, so its z stays 0 and every ScreenToWorldPoint call below uses a depth
    /// of zero.
    /// </summary>
    private Vector3 screenPoint;
    /// <summary>
    /// Gap between object and cursor at grab time, so the object does not jump: an object at (1, 0)
    /// grabbed at world (0.5, 0) gives offset (0.5, 0), and a cursor at (2, 0) then places it at
    /// (2.5, 0).
    /// </summary>
    private Vector3 offset;

    /// <summary>
    /// Raised with no arguments: Down before the name checks, Move after the new position is set,
    /// Up after the cursor is shown; Up also fires when a finished mix calls OnMouseUp directly.
    /// </summary>
    public event Action ActionDownEvent;
    public event Action ActionMoveEvent;
    public event Action ActionUpEvent;

    /// <summary>
    /// Progress counter for the MHand1 mix, raised by 0.1 per counted step and shown as a bar fill
    /// of f_barFilling / 60; it is never reset, as the component is destroyed when the mix ends.
    /// </summary>
    private float f_barFilling;

    private void OnMouseDown() {
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x,Input.mousePosition.y,screenPoint.z));
        Cursor.visible = false;

		if (null != ActionDownEvent) {
            ActionDownEvent();
        }

        SoundManager.PlaySfx("Click1");
		// The 45 degree grab tilt is undone in OnMouseUp; the shadow stays hidden if the mold is
		// dropped inside its target area.
		if (transform.name == "Mold") {
            GameObject.Find("MShadow").GetComponent<SpriteRenderer>().enabled = false;
            gameObject.transform.Rotate (new Vector3(0, 0, 45));
		}

        if (transform.name == "Spray") {
            gameObject.transform.Rotate (new Vector3(0, 0, 45));
		}

        if (transform.name == "BotleColor") {
			FindObjectOfType<SlimeScene2> ().PanelOff ();
		}

        if (transform.name == "MHand1") {
			GameObject.Find ("MHand1").GetComponent<Animator> ().SetBool ("Mix", true);
		}
	}

	void OnMouseDrag () {
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint (curScreenPoint) + offset;

        // Only the two hands are held inside x -2..2 and y -4..-2; a cursor giving (3, -1) puts
        // the hand at (2, -2).
        if (transform.name == "MHand1" || transform.name == "Hand1") {
			curPosition.x = Mathf.Clamp (curPosition.x, -2f, 2f);
			curPosition.y = Mathf.Clamp (curPosition.y, -4f, -2f);
			transform.position = curPosition;
		} else {
			transform.position = curPosition;
		}

        if (null != ActionMoveEvent) {
            ActionMoveEvent();
        }

        if (transform.name == "Roller") {
			if (gameObject.transform.position.x > -2 && gameObject.transform.position.x < 2 && gameObject.transform.position.y > -3 && gameObject.transform.position.y < 0.5f) {
				// The Dough flag is turned on only from the Idle state, but turned off at once
				// whenever the roller leaves x -2..2, y -3..0.5.
				if(GameObject.Find("Dough").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle")) {
					GameObject.Find("Dough").GetComponent<Animator>().SetBool("Dough", true);
				}
			} else {
				GameObject.Find("Dough").GetComponent<Animator>().SetBool("Dough", false);
			}
		}

        if (transform.name == "BotleColor") {
            if (gameObject.transform.position.x > -3 && gameObject.transform.position.x < 3 && gameObject.transform.position.y > -3 && gameObject.transform.position.y < 2f) {
                FindObjectOfType<SlimeScene2> ().ColorDrop ();
                // The colour drops once; removing Drag stops repeat calls and any further
                // dragging, and OnMouseUp no longer comes, so the cursor is shown here.
                Cursor.visible = true;
                Destroy (gameObject.GetComponent<Drag>());
            }
        }
        
        if (transform.name == "PipingBag") {
			if (gameObject.transform.position.x > -2 && gameObject.transform.position.x < 1 && gameObject.transform.position.y > -2 && gameObject.transform.position.y < 1.5f) {
				// Each drag frame inside the area grows TrayCream by 0.003 on both axes, so from
				// 0.4 it takes 200 frames to reach 1; after that Drag is removed and the cursor
				// shown.
				if (GameObject.Find ("TrayCream").transform.localScale.x < 1) {
					GameObject.Find ("TrayCream").transform.localScale = new Vector2 (GameObject.Find ("TrayCream").transform.localScale.x + 0.003f, GameObject.Find ("TrayCream").transform.localScale.y + 0.003f);
				} else {
					Cursor.visible = true;
					Destroy (gameObject.GetComponent<Drag> ());
				}
			}
		}

        if (transform.name == "MHand1") {
			// Progress is counted only on frames where transform.hasChanged is set, and the flag
			// is cleared right away so each change counts once.
			if (gameObject.transform.position.x > -4f && gameObject.transform.position.x < 2 && gameObject.transform.position.y > -6f && gameObject.transform.position.y < 1 && transform.hasChanged) {
                transform.hasChanged = false;
					// Three stages run in order, one step per counted frame: MBMix1 grows until
					// its x scale reaches 1, then fades in by 0.006 alpha, then MBMix2 rises
					// toward local y 0 while fading in by 0.004.
					if (GameObject.Find ("MBMix1").transform.localScale.x < 1) {
						GameObject.Find ("MBMix1").transform.localScale = new Vector2 (GameObject.Find ("MBMix1").transform.localScale.x + 0.005f, GameObject.Find ("MBMix1").transform.localScale.y + 0.007f);
					f_barFilling += 0.1f;
					} else if (GameObject.Find ("MBMix1").GetComponent<SpriteRenderer> ().color.a < 1) {
						GameObject.Find ("MBMix1").GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, GameObject.Find ("MBMix1").GetComponent<SpriteRenderer> ().color.a + 0.006f);
					f_barFilling += 0.1f;
					} else {
						if (GameObject.Find ("MBMix2").transform.localPosition.y < 0) {
                        GameObject.Find ("MBMix2").transform.localPosition = new Vector2 (0, GameObject.Find ("MBMix2").transform.localPosition.y + 0.01f);
						}
						if (GameObject.Find ("MBMix2").GetComponent<SpriteRenderer> ().color.a < 1) {
							GameObject.Find ("MBMix2").GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, GameObject.Find ("MBMix2").GetComponent<SpriteRenderer> ().color.a + 0.004f);
						f_barFilling += 0.1f;
						} else {
							// Finished: the hand slides off to local y -14 and NextBtn slides in
							// after a 1 s delay.
							Destroy (gameObject.GetComponent<Drag> ());
							GameObject.Find ("MHand1").GetComponent<Animator> ().SetBool ("Mix", false);
					gameObject.transform.DOLocalMove (new Vector2 (0, -14f), 1f);
					GameObject.Find ("NextBtn").transform.DOLocalMove (new Vector2 (2.19f, -2.13f), 1f).SetDelay(1f);
							SoundManager.StopSfx ();
							FindObjectOfType<SlimeScene2> ().HideBar ();
							// Destroy takes effect only after this frame, so the return keeps the
							// code below from restarting the SlimeMixing sound that OnMouseUp just
							// stopped.
							OnMouseUp ();
							return;
						}
					}
				// 600 counted steps fill the bar; 150 steps give 15 / 60 = 0.25, tweened over 0.5
				// s.
				GameObject.Find ("InnerBar").GetComponent<Image>().DOFillAmount ((f_barFilling / 60f), 0.5f);
				if (!(GameObject.Find("SlimeMixing").GetComponent<AudioSource>().isPlaying))
				{
					GameObject.Find ("SlimeMixing").GetComponent<AudioSource>().Play();
				}
			}
		}

        if (transform.name == "Hand1") {
			// No hasChanged check here, so every drag frame inside the area counts, moving or not.
			if (gameObject.transform.position.x > -4f && gameObject.transform.position.x < 2 && gameObject.transform.position.y > -6f && gameObject.transform.position.y < 1) {
					if (GameObject.Find ("MBMix3").transform.localScale.x < 1) {
						GameObject.Find ("MBMix3").transform.localScale = new Vector2 (GameObject.Find ("MBMix3").transform.localScale.x + 0.004f, GameObject.Find ("MBMix3").transform.localScale.y + 0.004f);
						GameObject.Find ("MBMix2").transform.localScale = new Vector2 (GameObject.Find ("MBMix2").transform.localScale.x - 0.001f, GameObject.Find ("MBMix2").transform.localScale.y + 0.001f);
					// The finish below is reached only while MBMix3's x scale is still under 1; if
					// the scale reaches 1 first, nothing grows or fades any more and only the
					// audio check runs.
					if (GameObject.Find ("MBMix3").GetComponent<SpriteRenderer> ().color.a < 1) {
						GameObject.Find ("MBMix3").GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, GameObject.Find ("MBMix3").GetComponent<SpriteRenderer> ().color.a + 0.005f);
					} else {
						Destroy (gameObject.GetComponent<Drag> ());
						gameObject.transform.DOLocalMove (new Vector2 (0, -14f), 1f);
						GameObject.Find ("MBMix2").transform.localScale = new Vector2 (0, 0);
						// The active scene picks the follow-up: ActivityScreen5 calls
						// Screen5.HandCall, ActivityScreen4 calls Screen4.BarActive, and any other
						// scene brings in NextBtn and plays the star particles.
						if (SceneManager.GetActiveScene ().name == "ActivityScreen5") {
							FindObjectOfType<Screen5> ().HandCall ();
						} else if (SceneManager.GetActiveScene ().name == "ActivityScreen4") {
							FindObjectOfType<Screen4> ().BarActive ();
						} else {
							GameObject.Find ("NextBtn").transform.DOLocalMove (new Vector2 (2.19f, -2.13f), 1f).SetDelay(1f);
							GameObject.Find ("StarParicle").GetComponent<ParticleSystem> ().Play ();
						}
						// OnMouseUp no longer comes once Drag is removed, so its steps run here.
						OnMouseUp ();
						return;
					}
				}

				if (!(GameObject.Find("SlimeMixing").GetComponent<AudioSource>().isPlaying))
				{
					GameObject.Find ("SlimeMixing").GetComponent<AudioSource>().Play();
				}
			}
		}

        // Same flow as Hand1, but MBMix2 widens by 0.002, flattens by 0.004 and fades by 0.001 per
        // frame, and other scenes get only NextBtn.
        if (transform.name == "Hand121") {
			if (gameObject.transform.position.x > -4f && gameObject.transform.position.x < 2 && gameObject.transform.position.y > -6f && gameObject.transform.position.y < 1) {
					if (GameObject.Find ("MBMix3").transform.localScale.x < 1) {
						GameObject.Find ("MBMix3").transform.localScale = new Vector2 (GameObject.Find ("MBMix3").transform.localScale.x + 0.004f, GameObject.Find ("MBMix3").transform.localScale.y + 0.004f);
						GameObject.Find ("MBMix2").transform.localScale = new Vector2 (GameObject.Find ("MBMix2").transform.localScale.x + 0.002f, GameObject.Find ("MBMix2").transform.localScale.y - 0.004f);
					if (GameObject.Find ("MBMix3").GetComponent<SpriteRenderer> ().color.a < 1) {
						GameObject.Find ("MBMix3").GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, GameObject.Find ("MBMix3").GetComponent<SpriteRenderer> ().color.a + 0.005f);
						GameObject.Find ("MBMix2").GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, GameObject.Find ("MBMix2").GetComponent<SpriteRenderer> ().color.a - 0.001f);
					} else {
						Destroy (gameObject.GetComponent<Drag> ());
						gameObject.transform.DOLocalMove (new Vector2 (0, -14f), 1f);
						GameObject.Find ("MBMix2").transform.localScale = new Vector2 (0, 0);
						if (SceneManager.GetActiveScene ().name == "ActivityScreen5") {
							FindObjectOfType<Screen5> ().HandCall ();
						} else if (SceneManager.GetActiveScene ().name == "ActivityScreen4") {
							FindObjectOfType<Screen4> ().BarActive ();
						} else {
							GameObject.Find ("NextBtn").transform.DOLocalMove (new Vector2 (2.19f, -2.13f), 1f).SetDelay(1f);
						}
						// Shows the cursor and raises ActionUpEvent; OnMouseUp has no Hand121
						// case, so SlimeMixing is not stopped by it.
						OnMouseUp ();
						return;
					}
				}

				if (!(GameObject.Find("SlimeMixing").GetComponent<AudioSource>().isPlaying))
				{
					GameObject.Find ("SlimeMixing").GetComponent<AudioSource>().Play();
				}
			}
		}
	}

	void OnMouseUp () {
        Cursor.visible = true;

        if (null != ActionUpEvent) {
            ActionUpEvent();
        }

        if (transform.name == "Mold") {
            gameObject.transform.Rotate (new Vector3(0, 0, -45));
            // Any point outside x -2..2, y -3.5..-0.5, edges included, sends the mold back to
            // (-1.75, 0.07) in 0.3 s and shows its shadow; inside, it stays where it was dropped.
            if (!(gameObject.transform.position.x > -2) || !(gameObject.transform.position.x < 2) || !(gameObject.transform.position.y > -3.5f) || !(gameObject.transform.position.y < -.5f)) {
                gameObject.transform.DOLocalMove(new Vector2(-1.75f, 0.07f), 0.3f);
                GameObject.Find("MShadow").GetComponent<SpriteRenderer>().enabled = true;
            }
        }

        if (transform.name == "Spray") {
            // Undoes the 45 degree tilt of the grab.
            gameObject.transform.Rotate (new Vector3(0, 0, -45));
			// Returns to (1.75, 1) wherever it was released, and stops its particles and sound.
			gameObject.transform.DOLocalMove (new Vector2 (1.75f, 1f), 0.3f);
			GameObject.Find ("SprayParticle").GetComponent<ParticleSystem>().Stop ();
			if (GameObject.Find ("SprayMusic").GetComponent<AudioSource> ().isPlaying) {
				GameObject.Find ("SprayMusic").GetComponent<AudioSource> ().Stop ();
			}
		}

        if (transform.name == "BotleColor") {
            FindObjectOfType<SlimeScene2> ().PanelOn ();
		}

        if (transform.name == "MHand1") {
			GameObject.Find ("MHand1").GetComponent<Animator> ().SetBool ("Mix", false);
			if (GameObject.Find ("SlimeMixing").GetComponent<AudioSource> ().isPlaying) {
				GameObject.Find ("SlimeMixing").GetComponent<AudioSource> ().Stop ();
			}
		}

        if (transform.name == "Hand1") {
			if (GameObject.Find ("SlimeMixing").GetComponent<AudioSource> ().isPlaying) {
				GameObject.Find ("SlimeMixing").GetComponent<AudioSource> ().Stop ();
			}
		}
	}
}
