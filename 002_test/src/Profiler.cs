/*
 * Times named sections of code against the real-time clock and keeps running statistics for each
 * section. Register returns an index that callers pass to Start and End, and each End adds one
 * sample to the section's total, count, minimum, maximum and last time. ClearAll empties the list,
 * so any index handed out earlier stops referring to a section.
 */
using System.Collections;
using UnityEngine;

public class Profiler {
	public static readonly Profiler Instance = new Profiler();

	private class Section {
		public float StartTime = 0;
		public bool HasStarted = false;
		public float LastTime = 0;
		public float TotalTime = 0;
		public int SampleCount = 0;
		public float MaxTime = 0;
		public string Name = string.Empty;
		/// <summary>
		/// Starts very high so the first sample (any duration under 999999 seconds) becomes the
		/// minimum.
		/// </summary>
		public float MinTime = 999999f;

		public float AverageTime {
			get {
				// Gives 0 before any sample instead of dividing by zero; three samples totalling
				// 0.3 give 0.1.
				return SampleCount != 0 ? TotalTime / SampleCount : 0;
			}
		}
	};

	private ArrayList _sections;
	
	private Profiler() {
		_sections = new ArrayList();
	}
	
	public int Register(string name) {
		Section section = new Section();
		section.Name = name;
		
		_sections.Add(section);
		// The index is the section's list position, which stays valid because sections are only
		// ever appended, until ClearAll.
		return _sections.Count - 1;
	}
	
	public void Start(int index) {
		Section section = (Section)_sections[index];
		section.StartTime = Time.realtimeSinceStartup;
		section.HasStarted = true;
	}
	
	public void End(int index) {
		Section section = (Section)_sections[index];
		
		// Measures from the StartTime set by the last Start call for this index, so Start must
		// come first.
		float time = Time.realtimeSinceStartup - section.StartTime;
		
		section.TotalTime += time;
		section.SampleCount ++;
		
		if (time > section.MaxTime) {
			section.MaxTime = time;
		}
		if (time < section.MinTime) {
			section.MinTime = time;
		}
		
		section.LastTime = time;
		
		section.HasStarted = false;
	}
	
	public bool HasStarted(int index) {
		Section section = (Section)_sections[index];
		return section.HasStarted;
	}
	
	public void DumpToConsole() {
		foreach (Section section in _sections) {
		}
	}
	
	public void ClearAll() {
		_sections.Clear();
	}
	
}
