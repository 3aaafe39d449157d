/*
 * Picks one of four minigames at random, never repeating the previous round's pick, and shows its
 * objects. Most rounds start Timer, which drains TimerBar and then runs the losing outcome stored
 * in action. Input coroutines stop Timer on a win. DelayLoadScene applies the score change, and
 * PopupScore animates it before reloading the Game scene for the next round. RecordData carries
 * the score and the last level across scene reloads.
 */
using System;
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Filled lazily by Instance with a scene search; Instance logs an error and returns null when
    /// the scene has no GameManager.
    /// </summary>
    private static GameManager instance = null;

    public UISprite TimerBar;

    public Transform player;
    public DraggedObj[] holes;
    public Transform rangeTop;
    public Transform rangeBottom;
    public Transform rangeLeft;
    public Transform rangeRight;
    public GameObject level1Obj;

    public GameObject level2Obj;
    public UISprite level2Bar;
    public SpriteRenderer level2OtherMan;
    public Sprite level2OtherManBad;
    public Animator level2PlayerAnim;
    public Transform level2OtherManSymb;

    public GameObject level3Obj;
    public GameObject UILevel3;

    public GameObject level4Obj;
    public SpriteRenderer level4Pic;
    public Sprite[] pics;
    public GameObject level4Bg;
    public GameObject level4_Win;
    public GameObject level4_Lose;

    public GameObject buttonBack;
    public GameObject UIPopupScore;
    public UILabel labelScore;
    private int currentScore;
    private int targetScore;
    private int scoreStep = 1;
    public TimerAction action;

	public static GameManager Instance
	{
		get{
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(GameManager)) as GameManager;
				if(instance == null)
				{
					Debug.LogError("instance is null.");
				}
			}
			return instance;
		}
	}

    void Start()
    {
        UIEventListener.Get(buttonBack).onClick = (go) =>
        {
            Application.LoadLevel("MainMenu");
        };

        // Seeded from a fresh Guid so each scene load draws a different sequence.
        System.Random random = new System.Random(Guid.NewGuid().GetHashCode());
        // The upper bound is exclusive, so levelCode is 1 to 4.
        int levelCode = random.Next(1, 5);
        labelScore.text = RecordData.Instance.score.ToString();

        if (levelCode == RecordData.Instance.pastLevel)
        {
            int deltaP = random.Next(0, 3);
            // With deltaP in 0 to 2, the result can never equal the old code: for example, 3 with
            // deltaP 1 gives (4 % 4) + 1 = 1.
            levelCode = (levelCode + deltaP) % 4 + 1;
        }
        Debug.Log("Result : " + levelCode);

        switch (levelCode)
        {
            case 1:
                level1Obj.SetActive(true);
                foreach (DraggedObj hole in holes)
                {
                    hole.gameObject.SetActive(true);
                    // Each hole lands at a random point inside the rectangle marked by the four
                    // range transforms, at z 0.
                    float x = UnityEngine.Random.Range(rangeLeft.position.x, rangeRight.position.x);
                    float y = UnityEngine.Random.Range(rangeBottom.position.y, rangeTop.position.y);
                    hole.transform.position = new Vector3(x, y, 0);
                }
                // On timeout, dragging is disabled and the player starts walking.
                action = () =>
                {
                    foreach (DraggedObj hole in holes)
                    {
                        hole.enabled = false;
                    }
                    StartCoroutine("PlayerMove");
                };
                StartCoroutine("Timer");
                break;
            case 2:
                level2Obj.SetActive(true);
                level2Bar.transform.parent.gameObject.SetActive(true);
                StartCoroutine("ClickDetect");
                action = () =>
                {
                    StopAllCoroutines();
                    level2OtherMan.sprite = level2OtherManBad;
                    StartCoroutine("DelayLoadScene", -100);
                };
                StartCoroutine("Timer");
                break;
            case 3:
                level3Obj.SetActive(true);
                UILevel3.SetActive(true);
                // Level 3 gets no Timer and no action, so the bar is hidden.
                TimerBar.gameObject.SetActive(false);
                break;
            case 4:
                level4Obj.SetActive(true);
                StartCoroutine("Level4Detect");
                StartCoroutine("Timer");
                action = () =>
                {
                    level4Bg.SetActive(true);
                    level4_Lose.SetActive(true);
                    level4Pic.gameObject.SetActive(false);
                    StartCoroutine("DelayLoadScene", -100);
                };
                break;
        }

        RecordData.Instance.pastLevel = levelCode;
    }

    IEnumerator Timer()
    {
        // Stepping from 1 down by 0.01 gives roughly a hundred waits of fixedDeltaTime before
        // action fires.
        float proTimer = 1;
        while (proTimer >= 0)
        {
            TimerBar.fillAmount = proTimer;
            yield return new WaitForSeconds(Time.fixedDeltaTime);
            proTimer -= 0.01f;
        }
        if (action != null)
            action();
        else
            Debug.LogError("action is null.");
    }

    /// <summary>
    /// Moves right by 5 units for each wait of fixedDeltaTime, about 5 units per second, until the
    /// scene reloads.
    /// </summary>
    IEnumerator PlayerMove()
    {
        player.gameObject.SetActive(true);
        while (true)
        {
            player.Translate(5 * Time.fixedDeltaTime, 0, 0);
            yield return new WaitForSeconds(Time.fixedDeltaTime);
        }
    }

    IEnumerator ClickDetect()
    {
        while (true)
        {
            // The symbol's scale follows the fill, so the other man's mark shrinks as the bar
            // drains.
            level2Bar.fillAmount -= 0.01f;
            level2OtherManSymb.localScale = level2Bar.fillAmount * Vector3.one;
            if (Input.GetMouseButtonDown(0))
            {
                level2Bar.fillAmount += 0.2f;
                level2OtherManSymb.localScale = Vector3.one * level2Bar.fillAmount;
                if (level2Bar.fillAmount >= 1f)
                {
                    // Stopping Timer keeps the timeout action from also firing after a win.
                    StopCoroutine("Timer");
                    level2PlayerAnim.SetTrigger("Win");
                    StartCoroutine("DelayLoadScene", 100);
                    break;
                }
            }
            yield return null;
        }
    }

    IEnumerator Level4Detect()
    {
        // Each click moves count up by one and shows pics[count - 1], so nine clicks reach 10 and
        // win; pics needs at least ten entries.
        int count = 1;
        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (count < 10)
                    count++;
                level4Pic.sprite = pics[count - 1];
                if (count == 10)
                {
                    StopCoroutine("Timer");
                    level4_Win.SetActive(true);
                    level4Bg.SetActive(true);
                    StartCoroutine("DelayLoadScene", 100);
                    break;
                }
                // After a click it waits one fixed step and then one more frame before it reads
                // input again.
                yield return new WaitForSeconds(Time.fixedDeltaTime);
            }
            yield return null;
        }
    }

    IEnumerator DelayLoadScene(int deltaScore)
    {
        yield return new WaitForSeconds(1f);
        // currentScore keeps the old score, which PopupScore counts up from.
        currentScore = RecordData.Instance.score;
        RecordData.Instance.score += deltaScore;
        // A loss sets the label at once: 200 with -100 shows 100. Then PopupScore's loop starts
        // above the target and never runs.
        if (RecordData.Instance.score - currentScore <= 0)
        {
            labelScore.text = RecordData.Instance.score.ToString();
        }
        StartCoroutine("PopupScore", RecordData.Instance.score);
    }

    IEnumerator PopupScore(int score)
    {
        UIPopupScore.SetActive(true);
        yield return new WaitForSeconds(1f);
        // Counts from the old score up to the new one in steps of scoreStep, then reloads Game
        // for the next round.
        for (int i = currentScore; i <= score; i += scoreStep)
        {
            labelScore.text = i.ToString();
            // A gain of 100 at scoreStep 1 shows 101 values, each waiting a tenth of
            // fixedDeltaTime.
            yield return new WaitForSeconds(Time.fixedDeltaTime * 0.1f);
        }
        yield return new WaitForSeconds(1f);
        Application.LoadLevel("Game");
    }

    /// <summary>
    /// Holds the timeout outcome that Start chooses for the round and Timer invokes.
    /// </summary>
    public delegate void TimerAction();
}
