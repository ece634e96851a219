/*
 * Both Unity hooks, Start and Update, have empty bodies.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour {

	void Start () {
		
	}

    void Update()
    {

    }
}
