using Halcyon.Data.Entities;
using System;

namespace Halcyon.JobSupervisor.Services
{
	public class JobConditions : EntityBase
	{
		private JobCondition[] _conditions;

		/// <summary>
		/// Array of job conditions
		/// </summary>
		public JobCondition[] conditions { get { return _conditions; } set { _conditions = value; } }

		/// <summary>
		/// The length of the array
		/// </summary>
		public UInt32 Length { get { return (UInt32)conditions.Length; } }

		#region Constructors
		/// <summary>
		/// Leaves conditions null, so a caller must assign an array before reading Length.
		/// </summary>
		public JobConditions():base()
		{

		}

		/// <summary>
		/// Construct a JobConditions with the supplied length
		/// </summary>
		/// <param name="size"></param>
		public JobConditions(UInt32 size)
			: this()
		{
			// Elements start out null, so each slot must be filled before its members are read.
			conditions = new JobCondition[size];
		}
		#endregion
		#region implemented abstract members of EntityBase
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
	}
}
