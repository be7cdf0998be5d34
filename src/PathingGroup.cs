/*
 * Holds an ordered path of PathNode children and the mode used to follow it. Start takes each
 * direct child in hierarchy order and adds a PathNode to any child without one. Child order
 * therefore sets path order, and Nodes stays null until Start has run.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class PathingGroup : MonoBehaviour {
	[SerializeField]
	private ePathingMode m_PathingMode;

	private List<PathNode> m_Nodes;

	//////////////////////////////////////////

	public ePathingMode PathingMode {
		get { return m_PathingMode; }
	}

	public List<PathNode> Nodes {
		get { return m_Nodes; }
	} 

	/////////////////////////////////////////

	private void Start() {
		m_Nodes = new List<PathNode>();

		for (int i = 0; i < transform.childCount; ++i) {
			PathNode node = transform.GetChild(i).GetComponent<PathNode>();

			if (node == null) {
				node = transform.GetChild(i).gameObject.AddComponent<PathNode>();
			}
			m_Nodes.Add(node);
		}
	}

	private void Update() {
	}
}
