/*
 * Empty component with no members, so it only marks its object.
 */
using UnityEngine;

public class MinigGame_Duel_ParticleLocation : MonoBehaviour {
}
