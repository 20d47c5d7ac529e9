using System.Collections.Generic;
using UnityEngine;

public class WallsManager : MonoBehaviour
{
    public static List<GameObject> Murs;

    // Start is called before the first frame update
    void Start()
    {
        Murs = new List<GameObject>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
