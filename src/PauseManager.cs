/*
 * Toggles a pause panel showing both players' scores with the Start buttons, freezing time through
 * Time.timeScale, and forces the panel on while GameManager.finDuJeu is set at the end of the
 * game. While paused or after the game, the A buttons restore time, clear the pause and
 * end-of-game flags, and load the Menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class PauseManager : MonoBehaviour
{
    [SerializeField]
    private GameObject panelPause;
    [SerializeField]
    private bool enPause;

    public GameObject gamemanager;
    private GameManager realGM;

    public GameObject affichScorePauseGO;
    private TextMeshProUGUI scoreDisp;

    // Start is called before the first frame update
    void Start()
    {
        scoreDisp = affichScorePauseGO.GetComponent<TextMeshProUGUI>();
        realGM = gamemanager.GetComponent<GameManager>();



    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame, so time stays frozen until finDuJeu is cleared below.
        if (realGM.finDuJeu)
        {
            panelPause.SetActive(true);
            scoreDisp.text = "P1 : " + realGM.GetScoreP1() + " / " + realGM.GetScoreP2() + " : P2";


            Time.timeScale = 0;
            
            
        }
        
        // Ignored once the game has ended, so the end screen cannot be unpaused.
        if ((Input.GetButtonDown("Start_1") || Input.GetButtonDown("Start_2")) && (!realGM.finDuJeu))
        {
            enPause = !enPause;
            Debug.Log("JE START !!!!!");
            

            if (enPause == true)
            {
                Debug.Log("JEMEMETSENPAUSE START !!!!!");
                   panelPause.SetActive(true);
                    scoreDisp.text = "P1 : "+realGM.GetScoreP1()+" / "+realGM.GetScoreP2()+" : P2";


                Time.timeScale = 0;
            }
            else
            {
                Debug.Log("JEMEMETSPLUSENPAUSE START !!!!!");
               panelPause.SetActive(false);

                Time.timeScale = 1;
            }

        }

        //retour menu
        if (Input.GetButtonDown("A_1") || (Input.GetButtonDown("A_2")) )
        {
            // A_1 and A_2 are also GameManager's dash buttons; here they act only while paused or
            // after the game. Time is restored before loading because Time.timeScale is global and
            // carries into the next scene.
            if (enPause || realGM.finDuJeu)
            {

                Time.timeScale = 1;
                    panelPause.SetActive(false);
                realGM.finDuJeu = false;
                enPause = false;
                RetourMenu();
            }

        }



    }
    public void RetourMenu()
    {
                    SceneManager.LoadScene("Menu");




    }

   
}
