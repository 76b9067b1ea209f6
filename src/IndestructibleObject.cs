/*
 * Keeps its GameObject alive across scene loads by marking it in Awake; Update does nothing.
 */
using UnityEngine;

public class IndestructibleObject : MonoBehaviour {

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

	void Update () {
	
	}
}
