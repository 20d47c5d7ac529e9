/*
 * Handles the main-menu buttons. Start keeps the shared scene object alive across loads and finds
 * the GameManager among its children. The play methods set the random-mode flag on it and load a
 * level name picked from the serialized list, and QuitGame exits the application.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class GUIManager : MonoBehaviour {
    [SerializeField] private List<string> nomDesNiveaux;
    public GameObject communsScenesNePasDetruire; // /!\ Attention à bien décomposer les différentes parties de l'affichage 
   private GameManager reglesDuJeu;
    // Start is called before the first frame update
    void Start() {
        DontDestroyOnLoad(communsScenesNePasDetruire); 
         // reglesDuJeu is only set here, so Start must run before a play button is used.
         reglesDuJeu = communsScenesNePasDetruire.GetComponentInChildren<GameManager>();
    }

    // Update is called once per frame
    void Update() { }
    [Obsolete]
    public void Play() {
        reglesDuJeu.SetModeRandom(false);
        SceneManager.LoadScene(RandomLevel());
    }

    public void PlayRandom() {
        reglesDuJeu.SetModeRandom(true);
        SceneManager.LoadScene(RandomLevel());
    }

    
    public void QuitGame() {
        Application.Quit();
    }

    public String RandomLevel() {
        // The integer form of Range excludes its upper bound, so every index from 0 to Count-1 can
        // be drawn. An empty list makes the indexing below throw.
        int random = Random.Range(0, nomDesNiveaux.Count);
        return nomDesNiveaux[random];
    }
}
