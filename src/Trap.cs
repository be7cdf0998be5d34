/*
 * Requires a Collider on its object; Start and Update are empty, so it has no behaviour of its
 * own.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Trap : MonoBehaviour {
	///////////////////////////////////

	private void Start() {

	}

	private void Update() {

	}
}
