/*
 * Marker component: RuntimeDestroyer's Start destroys every GameObject carrying it.
 */
using UnityEngine;

public class DestroyMeAtRuntime : MonoBehaviour
{

}
