/*
 * Runs two tricks as one, forwarding Begin, End and Abort to both, the first before the second
 * each time.
 */
using UnityEngine;
using Tricks;

public class DualProgramTrickRunnable : ITrickRunnable {
	ITrickRunnable m_program1;
	ITrickRunnable m_program2;

	public DualProgramTrickRunnable( ITrickRunnable program1, ITrickRunnable program2 ) {
		m_program1 = program1;
		m_program2 = program2;
	}

	/// <summary>
	/// Not set by the constructor, so it reads false unless set from within the assembly; each
	/// wrapped trick still checks its own flag in End.
	/// </summary>
	public bool AbortOnEnd {get; internal set;}

	public void Begin() {
		m_program1.Begin();
		m_program2.Begin();
	}
	
	public void End() {
		m_program1.End();
		m_program2.End();
	}

	public void Abort() {
		m_program1.Abort();
		m_program2.Abort();
	}
}
