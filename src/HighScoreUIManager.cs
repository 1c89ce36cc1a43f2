/*
 * Shows the game-over high-score line with ordinal rank and score, and takes a name of up to three
 * capitals. It saves the score and restarts when the name is submitted or when Return is pressed
 * while the field is unfocused.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HighScoreUIManager : MonoBehaviour
{
    public GameObject scoreLineElement;
    public TextMeshProUGUI txtPosition;
    public TextMeshProUGUI txtScore;
    public TMP_InputField txtInput;

    public static HighScoreUIManager Instance { get; private set; }


    /// <summary>
    /// txtScore must hold integer text, because both save paths int.Parse it; GameState passes the
    /// score formatted with "0".
    /// </summary>
    public void Show(int position, string score)
    {
        switch (position)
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
                txtPosition.text = position + "th";
                break;
        }
        txtScore.text = score;
        txtInput.Select();
        scoreLineElement.SetActive(true);

    }

    /// <summary>
    /// Uppercases the name and cuts it to three characters, then writes it back into the field.
    /// </summary>
    public void NameValueChange(string value)
    {
        value = value.ToUpper();
        if (value.Length > 3)
        {
            value = value.Substring(0, 3);
        }

        txtInput.text = value;
    }
    public void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        // Return adds a score only while the score line shows and the input is unfocused, since a
        // focused input submits through onSubmit in Start.
        if (Input.GetKeyUp(KeyCode.Return) && !txtInput.isFocused && scoreLineElement.activeInHierarchy)
        {
            HighscoreManager.instance.AddScore(txtInput.text, int.Parse(txtScore.text));
            Debug.Log(this.name);
            GameState.instance.RestartGame();
        }
    }

    void Start()
    {
        // The submit path saves under the submitted name, then restarts the scene.
        txtInput.onSubmit.AddListener(name =>
        {
            HighscoreManager.instance.AddScore(name, int.Parse(txtScore.text));
            Debug.Log(name);
            GameState.instance.RestartGame();
        });
    }
}
