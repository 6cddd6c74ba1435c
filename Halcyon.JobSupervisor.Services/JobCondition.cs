using System;
using Halcyon.Data.Entities;
using System.ComponentModel;

namespace Halcyon.JobSupervisor.Services
{
	public class JobCondition : EntityBase
	{
		/// <summary>
		/// The iSeriesValue attribute carries the text used on the host side, and
		/// ConditionFromiSeriesString reads that same text back.
		/// </summary>
		public enum CONDITION
		{
			[Description("IF Condition"), iSeriesValue("IF")]
			IF,
			[Description("AND Condition"), iSeriesValue("AND")]
			AND,
			[Description("OR Condition"), iSeriesValue("OR")]
			OR
		}

		private CONDITION _condition;
		private string _system;
		private string _group;
		private string _job;
		/// <summary>
		/// This is one character, whereas currentStatus below is a full string.
		/// </summary>
		private Char _checkStatus;
		private string _within;
		private string _currentStatus;
		private bool _wait;
		private TimeSpan _waitTime;
		private string _waitStatus;
		private bool _custom;
		private string _customProgram;
		private string _customStatus;
		private bool _customRetry;
		private UInt32 _customRetryIteration;
		private UInt32 _customRetryMaximum;
		private UInt32 _customRetryInterval;
		private string _customRetryStatus;
		private bool _timeConstraint;
		private TimeSpan _timeConstraintTime;
		private string _timeConstraintStatus;
		private bool _exclusive;
		private string _exclusiveMode;
		private string _exclusiveStatus;
		private bool _maximumRuntime;
		private TimeSpan _maximumTime;
		private string _maximumStatus;

		/// <summary>
		/// The condition
		/// </summary>
		public CONDITION condition { get { return _condition; } set { _condition = value; } }

		/// <summary>
		/// The system on which the dependent job shall run
		/// </summary>
		public string system { get { return _system; } set { _system = value; } }

		/// <summary>
		/// The mode in which the dependent job shall run
		/// </summary>
		public string group { get { return _group; } set { _group = value; } }

		/// <summary>
		/// The name of the dependent job (this job)
		/// </summary>
		public string job { get { return _job; } set { _job = value; } }

		/// <summary>
		/// The value of the job's status to watch for
		/// </summary>
		public Char checkStatus { get { return _checkStatus; } set { _checkStatus = value; } }

		/// <summary>
		/// The name of the job to check (may be the same as our own job)
		/// </summary>
		public string within { get { return _within; } set { _within = value; } }

		/// <summary>
		/// The status to check for
		/// </summary>
		public string currentStatus { get { return _currentStatus; } set { _currentStatus = value; } }

		/// <summary>
		/// If true, wait for the condition to be met
		/// </summary>
		public bool wait { get { return _wait; } set { _wait = value; } }

		/// <summary>
		/// The maximum time to wait for the condition
		/// </summary>
		public TimeSpan waitTime { get { return _waitTime; } set { _waitTime = value; } }

		/// <summary>
		/// The state to which the dependent job is set if the condition is not met within the wait time
		/// </summary>
		public string waitStatus { get { return _waitStatus; } set { _waitStatus = value; } }

		/// <summary>
		/// The properties from here on follow a pattern of a flag with a time, program or count
		/// that goes with it, and a status to apply to the job.
		/// </summary>
		public bool custom { get { return _custom; } set { _custom = value; } }
		public string customProgram { get { return _customProgram; } set { _customProgram = value; } }
		public string customStatus { get { return _customStatus; } set { _customStatus = value; } }
		public bool customRetry { get { return _customRetry; } set { _customRetry = value; } }
		/// <summary>
		/// Being unsigned, the retry counts can never go negative, and they default to zero.
		/// </summary>
		public UInt32 customRetryIteration { get { return _customRetryIteration; } set { _customRetryIteration = value; } }
		public UInt32 customRetryMaximum { get { return _customRetryMaximum; } set { _customRetryMaximum = value; } }
		public UInt32 customRetryInterval { get { return _customRetryInterval; } set { _customRetryInterval = value; } }
		public string customRetryStatus { get { return _customRetryStatus; } set { _customRetryStatus = value; } }
		public bool timeConstraint { get { return _timeConstraint; } set { _timeConstraint = value; } }
		public TimeSpan timeConstraintTime { get { return _timeConstraintTime; } set { _timeConstraintTime = value; } }
		public string timeConstraintStatus { get { return _timeConstraintStatus; } set { _timeConstraintStatus = value; } }
		public bool exclusive { get { return _exclusive; } set { _exclusive = value; } }
		public string exclusiveMode { get { return _exclusiveMode; } set { _exclusiveMode = value; } }
		public string exclusiveStatus { get { return _exclusiveStatus; } set { _exclusiveStatus = value; } }
		public bool maximumRuntime { get { return _maximumRuntime; } set { _maximumRuntime = value; } }
		public TimeSpan maximumTime { get { return _maximumTime; } set { _maximumTime = value; } }
		public string maximumStatus { get { return _maximumStatus; } set { _maximumStatus = value; } }
		#region implemented abstract members of EntityBase
		/// <summary>
		/// Every EntityBase override below throws, so these conditions cannot be printed, cloned or
		/// re-keyed. That includes an implicit ToString, such as in string formatting or a debugger
		/// display.
		/// </summary>
		public override void UpdateId (object value)
		{
			throw new NotImplementedException ();
		}
		public override string ToString ()
		{
			throw new NotImplementedException ();
		}
		public override object Clone ()
		{
			throw new NotImplementedException ();
		}
		#endregion
		/// <summary>
		/// Case and surrounding spaces are ignored, so " and " gives AND. A null argument throws
		/// NullReferenceException, and any other text throws InvalidEnumArgumentException.
		/// </summary>
		public static CONDITION ConditionFromiSeriesString(string condition)
		{
			switch (condition.ToUpper().Trim()) {
				case "AND":
					return CONDITION.AND;
				case "IF":
					return CONDITION.IF;
				case "OR":
					return CONDITION.OR;
				default:
					throw new InvalidEnumArgumentException ();
			}
		}
	}
}
