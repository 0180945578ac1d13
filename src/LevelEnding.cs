/*
 * Shows the results screen between levels and keeps survivor counts across scene loads in static
 * arrays indexed by character type ID. Start draws one portrait for each survivor in a row at y
 * 450 and one for each lost character at y 300. NextLevel and Retry then reset the counts and load
 * the scene whose index equals the level ID.
 */
using UnityEngine;
using UnityEngine.UI;
using Application = UnityEngine.Application;

public class LevelEnding : MonoBehaviour
{


    public static int CurrentLevelID = 0;
    public static int[] numSurvivingCharacters = new int[6];
    /// <summary>
    /// These are the counts brought into the current level; GameController removes any member
    /// beyond them. So the first level starts with no type 0 members and one of each other type.
    /// </summary>
    public static int[] prevSurvivingCharacters = new int[]{0,1,1,1,1,1};

    public Sprite NasaMemberP;
    public Sprite BuddhistP;
    public Sprite DoctorP;
    public Sprite HunterP;
    public Sprite PsychiatristP;
    public Sprite WarriorP;

    public GameObject ImagePref;
    public GameObject canvas;
    public GameObject FlyCanvas;
    public GameObject ExtinctionCanvas;

    public GameObject NextLevelBtn;

    private void setImg(Image img, int i) {
        switch(i) {
            case 0: img.sprite = NasaMemberP; break;
            case 1: img.sprite = BuddhistP; break;
            case 2: img.sprite = DoctorP; break;
            case 3: img.sprite = HunterP; break;
            case 4: img.sprite = PsychiatristP; break;
            case 5: img.sprite = WarriorP; break;
        }
    }
    
    // Use this for initialization
    void Start () {
        // On the first load, the level moves from 0 to 1 and scene 5 loads instead of the results.
        if (CurrentLevelID == 0) { CurrentLevelID ++; Application.LoadLevel(5); return; }

        if (CurrentLevelID == 4)
        {
            ExtinctionCanvas.SetActive(true);
        }
        int K = 0;
        for (int i = 0; i < 6; i++)
            for (int j = 0; j < numSurvivingCharacters[i]; j++)
            {
                GameObject p = (GameObject)Instantiate(ImagePref, Vector3.zero, Quaternion.identity);
                p.GetComponent<RectTransform>().anchoredPosition = new Vector2((K += 100), 450);
                p.transform.parent = canvas.transform;
                setImg(p.GetComponent<Image>(), i);
            }
        if (K == 0)
        {
            NextLevelBtn.SetActive(false);
        } else if (CurrentLevelID == 3)
        {
            FlyCanvas.SetActive(true);
        }
        K = 0;
        for (int i = 0; i < 6; i++)
            for (int j = 0; j < prevSurvivingCharacters[i] - numSurvivingCharacters[i]; j++)
            {
                GameObject p = (GameObject)Instantiate(ImagePref, Vector3.zero, Quaternion.identity);
                p.GetComponent<RectTransform>().anchoredPosition = new Vector2((K += 100), 300);
                p.transform.parent = canvas.transform;
                setImg(p.GetComponent<Image>(), i);
            }
    }

    public void Retry() {
        for(int i = 0; i < 6; ++i) numSurvivingCharacters[i] = 0;
        Application.LoadLevel(CurrentLevelID);
    }

    public void NextLevel() {
        for (int i = 0; i < 6; ++i) {
            prevSurvivingCharacters[i] = numSurvivingCharacters[i];
            numSurvivingCharacters[i] = 0;
        }
        // Type 0 carries at most three members into the next level.
        if (prevSurvivingCharacters[0] > 3) prevSurvivingCharacters[0] = 3;
        Application.LoadLevel(++CurrentLevelID);
    }

    public void Fly() {
        Application.LoadLevel(6);
    }
}
