using UnityEngine;
using System.Collections.Generic;

/*
 * ===============================================
 * 
 * BEHAVIOUR CLASS
 * 
 * ===============================================
 */

public class Behaviour
{
	// -- Main Functions
	public virtual bool Execute(AIController a_Controller) { return false; }
}

/*
 * ===============================================
 * 
 * COMPOSITE CLASS
 * 
 * ===============================================
 */
// Parent class for Selectors and Sequences
public class Composite : Behaviour
{
	/// <summary>
	/// Children run in the order they were added, and that order sets their priority.
	/// </summary>
	protected List<Behaviour> m_Children;

	// -- Constructor
	public Composite()
	{
		m_Children = new List<Behaviour>();
	}

	// -- Main Functions
	public void AddChild(Behaviour a_Behaviour)
	{
		m_Children.Add(a_Behaviour);
	}
}


/*
 * ===============================================
 * 
 * DECORATOR CLASS
 * 
 * ===============================================
 */
// Parent Class for Inverter and Succeeder
public class Decorator : Behaviour
{
	protected Behaviour m_Child;

	// -- Main Functions
	public void SetChild(Behaviour a_Behaviour)
	{
		m_Child = a_Behaviour;
	}
}

/*
 * ===============================================
 * 
 * SELECTOR CLASS
 * 
 * ===============================================
 */
public class Selector : Composite
{
	// -- Main Functions
	public override bool Execute(AIController a_Controller)
	{
		// Stops at the first child that succeeds, so later children do not run. With no children
		// it fails.
		foreach(Behaviour current in m_Children)
		{
			// Return true if child returns true
			if(current.Execute(a_Controller))
			{
				return true;
			}
		}

		// Return false if nothing found
		return false;
	}
}

/*
 * ===============================================
 * 
 * SEQUENCE CLASS
 * 
 * ===============================================
 */
public class Sequence : Composite
{
	// -- Main Functions
	public override bool Execute(AIController a_Controller)
	{
		// Stops at the first failing child, so later children do not run. With no children it
		// succeeds.
		foreach(Behaviour current in m_Children)
		{
			// Return false instantly if child behaviour fails
			if (current.Execute(a_Controller) == false)
			{
				return false;
			}
		}

		// Return true if all child behaviours succeed
		return true;
	}
}


/*
 * ===============================================
 * 
 * INVERTER CLASS
 * 
 * ===============================================
 */
public class Inverter : Decorator
{
	// -- Main Functions
	public override bool Execute(AIController a_Controller)
	{
		// A missing child counts as failure rather than being inverted to success.
		if (m_Child == null)
		{
			return false;
		}

		return !m_Child.Execute(a_Controller);
	}
}

/// <summary>
/// Runs the child only for its effects and reports success whatever it returns, even with no child.
/// </summary>
public class Succeeder : Decorator
{
	// -- Main Functions
	public override bool Execute(AIController a_Controller)
	{
		if (m_Child != null)
		{
			m_Child.Execute(a_Controller);
		}
		return true;
	}
}
