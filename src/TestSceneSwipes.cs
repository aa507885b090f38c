using UnityEngine;

public class TestSceneSwipes : MonoBehaviour
{
    public TabBar tabBar;

    // Use this for initialization
    void Start()
    {
		// Shows the first tab at start.
		tabBar.SelectTab (0);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
