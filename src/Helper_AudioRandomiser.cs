/*
 * On start, plays one clip picked at random from the list.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class Helper_AudioRandomiser : MonoBehaviour
{
	// -- Members
	public List<AudioClip> m_ClipsToRandomize;
	private AudioSource m_AudioSource;

	// -- Main Functions
	private void Start()
	{
		m_AudioSource = GetComponent<AudioSource>();
		// The integer Random.Range excludes its upper bound, so the index runs 0..Count-1. The
		// list needs at least one clip.
		m_AudioSource.PlayOneShot(m_ClipsToRandomize[UnityEngine.Random.Range(0, m_ClipsToRandomize.Count)]);
	}

	private void Update()
	{

	}
}
