/*
 * Switches the game's canvases and keeps the in-game texts, knife icons and tutorial hint up to
 * date. It passes player choices to KHGameOperator as event strings such as "startgame",
 * "startchallenge", "continuegame" and "stopgame". Each frame it blocks play while any overlay
 * canvas is open. The continue screen runs a 3-second progress bar whose completion calls
 * KHUIContinue.OnClickOnBack, so doing nothing counts as going back.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class KHUIController : MonoBehaviour
{
[Header("Game Operator")]
public KHGameOperator gameOperator;

[Header("Controller")]
public KHUIContinue continueController;

[Header("Prefabs")]
public GameObject UIWeaponsModel;
public List<Sprite> m_UIWeaponsSprite = new List<Sprite>();
List<GameObject> m_UIWeapons = new List<GameObject>();

[Header("Canvas")]
public GameObject gameoverCanvas; 
public GameObject menuCanvas; 
public GameObject uiWeaponCanvas; 
public GameObject configCanvas;
public GameObject continueCanvas; 
public GameObject challengeoverCanvas; 

[Header("Texts")]
public Text scoreText; 
public Text stageText; 
public Text gameoverScoreText;
public Text fruitsHitText; 
public Text bestScoreMenu; 
public Text bestScoreGameover;
public Text tutorialText;
public GameObject isChallengeText;
public Text challengeRecord;

[Header("Game Object")] 
public GameObject IngameUI; 

[Header("Sprite")]
public GameObject KnifeImage;

[Header("Button")]
public Button configButton;
int previousNumKnives;

public float time = 3.0f;

public bool isTutorial;
Sequence tutorialTween;

public Image progressBar;
float counter;
public Tweener continueTween;

void Awake()
{
    scoreText.text = "0";
    stageText.text = "STAGE 1";
    gameoverScoreText.text = "0";
    fruitsHitText.text = "0";
    previousNumKnives = 0;
    isChallengeText.SetActive(false);
}
void Start()
{
    menuCanvas.SetActive(true);
    gameoverCanvas.SetActive(false);
    configCanvas.SetActive(false);
    continueCanvas.SetActive(false);
    challengeoverCanvas.SetActive(false);
    
    IngameUI.SetActive(false);  
}
// Update is called once per frame
void Update()
{
    if (gameoverCanvas.activeSelf || menuCanvas.activeSelf || 
        configCanvas.activeSelf || continueCanvas.activeSelf ||
        challengeoverCanvas.activeSelf)
    {
        // This method only clears the flag and never sets it back to true.
        KHGameOperator.gamePlayable = false;
    }

    if(menuCanvas.activeSelf)
    {
        // This runs every frame the menu shows, so the menu always leaves challenge mode switched
        // off.
        gameOperator.SetIsChallengeMode(false);
    }
}

public void SetChallengeRecord(int lvl)
{
    challengeRecord.text = "level " + lvl;
}

public void SetKnvesSpriteUI(int index)
{
    KnifeImage.GetComponent<Image>().overrideSprite = m_UIWeaponsSprite[index];
}

public void UIClean()
{
    scoreText.text = "0";
    stageText.text = "STAGE 1";
    gameoverScoreText.text = "0";
    fruitsHitText.text = "0";
}

public void SetBestscore(int score)
{
    bestScoreGameover.text = "Best " + score;
    bestScoreMenu.text = "best " + score;
    
}

public void SetStageUI(int lvl)
{
    stageText.text = "STAGE " + lvl;
}

public void ResetKnivesUIData()
{
    // previousNumKnives stays 0 until the first SetKnivesUI call, which has no icons to destroy.
    if(previousNumKnives != 0)
    {
        for(int i = 0; i < m_UIWeapons.Count; i++)
        {
            Destroy(m_UIWeapons[i]);
        }

        m_UIWeapons.Clear();
    }

}
public void SetKnivesUI(int numKnives)
{
    ResetKnivesUIData();
    previousNumKnives = numKnives;
    for(int i = 0; i < numKnives; i++)
    {
        GameObject UIKnife = Instantiate(UIWeaponsModel, uiWeaponCanvas.transform.position, UIWeaponsModel.transform.rotation);
        UIKnife.transform.SetParent(uiWeaponCanvas.transform, false);
        m_UIWeapons.Add(UIKnife);
    }
    // The division is integer division: 5 knives give -67 * 2 = -134, and 4 knives give -134 as
    // well.
    uiWeaponCanvas.GetComponent<HorizontalLayoutGroup>().padding.left = -67 * (numKnives/2);
}

public void UnremoveKnifeUI(int index)
{
    if(index >= m_UIWeapons.Count)
    {    
        return;
    }
    m_UIWeapons[index].SetActive(true);
}

/// <summary>
/// Icons are hidden and shown rather than destroyed, so indices stay valid; an index past the list
/// is ignored.
/// </summary>
public void RemoveKnivesUI(int index)
{
    if(index >= m_UIWeapons.Count)
    {    
        return;
    }

    m_UIWeapons[index].SetActive(false);
}

public void SetScoreUI(int score)
{
    scoreText.text = score.ToString();
}

public void SetFruitsHitUI(int fruitsHit)
{
    fruitsHitText.text = fruitsHit.ToString();
}

public void OnGamePause()
{
    continueCanvas.SetActive(true);
    counter = 0;
    ContinueProgress();
    
}

public void OnLevelLose(int score)
{
    gameoverScoreText.text = score.ToString();
    gameoverCanvas.SetActive(true);
 
}

public void ChallengeModeAccess()
{
    gameOperator.EventsCenter("startchallenge");
    // This starts a challenge straight from the menu, without the tutorial pulse that Play starts.
    menuCanvas.SetActive(false);
    IngameUI.SetActive(true);
}
public void ContinueRefuse()
{
   continueCanvas.SetActive(false);
   gameOperator.EventsCenter("stopgame");
}

public void Continue()
{
    continueCanvas.SetActive(false);
    gameOperator.EventsCenter("continuegame");
}

public void Play()
{
    menuCanvas.SetActive(false);
    challengeoverCanvas.SetActive(false);
    IngameUI.SetActive(true);
    gameoverCanvas.SetActive(false);

    // In normal mode the challenge label is hidden; in challenge mode it is left as it was.
    if (!gameOperator.isThisChallengeMode())
    {
        isChallengeText.SetActive(false);
        gameOperator.EventsCenter("startgame");
    } else
    {
        gameOperator.EventsCenter("startchallenge");
    } 

    tutorialText.color = Color.white;
    // The tutorial text pulses between alpha 0.2 and 1, half a second each way, until EndTutorial
    // runs.
    tutorialTween = DOTween.Sequence();
	tutorialTween.Append(tutorialText.DOFade(0.2f, 0.5f).SetEase(Ease.Linear))
                .Append(tutorialText.DOFade(1.0f, 0.5f).SetEase(Ease.Linear))
                .SetLoops(-1)
                .Play(); 
    isTutorial = true;                       
   
}

public void EndTutorial()
{
    // isTutorial makes this run once per Play; later calls do nothing.
    if(isTutorial)
    {
        isTutorial = false;
        tutorialTween.Kill(false);
        tutorialText.DOFade(0, 0.5f).Play();
    }
}

public void Menu()
{
    gameoverCanvas.SetActive(false);
    challengeoverCanvas.SetActive(false);
    menuCanvas.SetActive(true);
}

public void Config()
{
    configCanvas.SetActive(true);
    menuCanvas.SetActive(false);
}

public void OnChallengeWin()
{
    challengeoverCanvas.SetActive(true);
}

public void UISetupChallengeMode()
{
    isChallengeText.SetActive(true);
}

private void ContinueProgress()
{
    // Killing the old tween first keeps a single timer running, and starting from fill 0 gives the
    // player a full 3 seconds at each pause.
    continueTween.Kill(false);
    progressBar.fillAmount = 0;
    continueTween = progressBar.DOFillAmount(1, 3f).SetEase(Ease.Linear).OnComplete(continueController.OnClickOnBack).Play();
}

}
