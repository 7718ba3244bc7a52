using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game-scene manager. The mission number comes from "CurrentLevel", which Level_To_Play stores
/// before loading this scene.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public int CurrentLevelNumber;
    public Text InstructionText;
    public GameObject MissionCompletePanel;

    void Awake()
    {
        Instance = this;
        CurrentLevelNumber = PlayerPrefs.GetInt("CurrentLevel", 1);
    }

    public void SetInstructionText(string text)
    {
        InstructionText.text = text;
    }

    /// <summary>
    /// Opens the next mission ("Level_Unlocked" is never lowered) and shows the mission-complete
    /// panel.
    /// </summary>
    public void Mission_Complete()
    {
        if (PlayerPrefs.GetInt("Level_Unlocked", 1) < CurrentLevelNumber + 1)
        {
            PlayerPrefs.SetInt("Level_Unlocked", CurrentLevelNumber + 1);
        }
        MissionCompletePanel.SetActive(true);
    }
}
