/*
 * Fills one high-score board row with rank, score and name.
 */
using TMPro;
using UnityEngine;

public class HighScoreBoardEntry : MonoBehaviour
{
    public TextMeshProUGUI txtPosition;
    public TextMeshProUGUI txtScore;
    public TextMeshProUGUI txtName;

    public void Set(int rank, int score, string name)
    {
        // 1 to 3 get special suffixes; every other rank uses "th", which covers ranks 4 to 10.
        switch (rank)
        {
            case 1:
                txtPosition.text = "1st";
                break;
            case 2:
                txtPosition.text = "2nd";
                break;
            case 3:
                txtPosition.text = "3rd";
                break;
            default:
                txtPosition.text = rank + "th";
                break;
        }
        txtScore.text = score.ToString("0");
        txtName.text = name;
    }
}
