namespace Analytics {

	/// <summary>
	/// Values are explicit, so each member keeps its number if members are reordered; None is zero,
	/// the default for an unset field.
	/// </summary>
	public enum UserGender {
		None = 0,
		Male = 1,
		Female = 2
	}

	/// <summary>
	/// Represents the status of an event record request.
	/// </summary>
	public enum EventRecordStatus {
		/// <summary>
		/// The event record request failed.
		/// </summary>
		Failed,

		/// <summary>
		/// The event was successfully recorded.
		/// </summary>
		Recorded,

		/// <summary>
		/// The event record request failed because the maximum allowed count of unique event ids was exceeded.
		/// </summary>
		UniqueCountExceeded,

		/// <summary>
		/// The event record request failed because the maximum allowed count of unique event parameter values was exceeded.
		/// </summary>
		ParamsCountExceeded,

		/// <summary>
		/// The event record request failed because the maximum log (line) count was exceeded.
		/// </summary>
		LogCountExceeded,

		/// <summary>
		/// The event was recorded, but logging was delayed.
		/// </summary>
		LoggingDelayed
	}

	/// <summary>
	/// Values are ordered None to All; renumbering changes any stored level or comparison between
	/// levels.
	/// </summary>
	public enum LogLevel {
		None = 0,
		CriticalOnly = 1,
		Debug = 2,
		All = 3
	}
}
