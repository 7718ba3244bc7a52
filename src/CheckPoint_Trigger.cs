using UnityEngine;

/// <summary>
/// Sits on each checkpoint ring. When the player flies through, the ring hides, the counter goes
/// up and the CheckPoint shows the next ring.
/// </summary>
public class CheckPoint_Trigger : MonoBehaviour
{
    public CheckPoint checkPoint;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            gameObject.SetActive(false);
            CheckPoint.CheckPointCounter++;
            checkPoint.Active_Next();
        }
    }
}
