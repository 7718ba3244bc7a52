/*
 * Tracks progress through an ordered chain of checkpoint objects. Start shows only the first one
 * and resets the shared static counter. Active_Next reveals the object at the current counter
 * index and posts instruction text based on its name. Update compares the counter with a per-level
 * target and completes the mission once. This class reads the counter but never advances it.
 */
using UnityEngine;
 

public class CheckPoint : MonoBehaviour
{
    public GameObject[] checkPointObjects;
    /// <summary>
    /// Static, so every instance and caller shares one count, and each Start sets it back to zero.
    /// </summary>
    public static int CheckPointCounter;
    bool lastone;
    /// <summary>
    /// Guards Update so Mission_Complete runs only once, even though the counter stays at the
    /// target on later frames.
    /// </summary>
    bool asadwin;
    void Start()
    {
        for (int i = 0; i < checkPointObjects.Length; i++)
        {
            if (i == 0)
            {
                checkPointObjects[i].SetActive(true);
            }
            else
            {
                checkPointObjects[i].SetActive(false);
            }
        }
        CheckPointCounter = 0;

        print(CheckPointCounter);

        lastone = false;

    }

    void Update()
    {
        if (GameManager.Instance.CurrentLevelNumber == 11)
        {
            // Level 11 completes at 4, and levels 14, 17, 18 and 20 complete at 6, 9, 10 and 20;
            // any other level number never completes here.
            if (CheckPointCounter == 4 && !asadwin)
            {
                print("(evravex)mission 11 win ");
                GameManager.Instance.Mission_Complete();
                asadwin = true;
            }
        }
        else if (GameManager.Instance.CurrentLevelNumber == 14)
        {
            if (CheckPointCounter == 6 && !asadwin)
            {
                print("(evravex)mission 11 win ");
                GameManager.Instance.Mission_Complete();
                asadwin = true;
            }
        }
        else if (GameManager.Instance.CurrentLevelNumber == 17)
        {
            if (CheckPointCounter == 9 && !asadwin)
            {
                print("(evravex)mission 11 win ");
                GameManager.Instance.Mission_Complete();
                asadwin = true;
            }
        }
        else if (GameManager.Instance.CurrentLevelNumber == 18)
        {
            if (CheckPointCounter == 10 && !asadwin)
            {
                print("(evravex)mission 11 win ");
                GameManager.Instance.Mission_Complete();
                asadwin = true;
            }
        }
        else if (GameManager.Instance.CurrentLevelNumber == 20)
        {
            if (CheckPointCounter == 20 && !asadwin)
            {
                print("(evravex)mission 11 win ");
                GameManager.Instance.Mission_Complete();
                asadwin = true;
            }
        }
    }


    public void Active_Next()
    {
        if (!lastone)
        {
            // The counter must be below the array length here, or the index throws.
            checkPointObjects[CheckPointCounter].SetActive(true);
        }

        if (!lastone && checkPointObjects[CheckPointCounter].transform.name == "SSR")
        {
            GameManager.Instance.SetInstructionText("Be careful! Sharp turn to the right.");
        }

        if (!lastone && checkPointObjects[CheckPointCounter].transform.name == "SSL")
        {
            GameManager.Instance.SetInstructionText("Be careful! Sharp turn to the left.");
        }
        
        
        // Once an object named Last has been reached, later calls do nothing at all.
        if (!lastone && checkPointObjects[CheckPointCounter].transform.name == "Last")
        {
            lastone = true;
            GameManager.Instance.SetInstructionText("Please slow down your speed for safe landing.");
        }
    }



}
