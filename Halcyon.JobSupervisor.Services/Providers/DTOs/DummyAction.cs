/*
 * Gives the user-state generic a concrete action type by reusing the security Action entity and
 * adding the three IAction description properties.
 */
using System;
using Halcyon.Security.Entities;
using Halcyon.Security.Interfaces;

namespace Halcyon.JobSupervisor.Services.Providers.DTOs
{
	public class DummyAction : Halcyon.Security.Entities.Action, IAction
	{
		public string CategoryDescription
		{
			get { throw new NotImplementedException(); }
		}
		public string GroupDescription
		{
			get { throw new NotImplementedException(); }
		}
		public string TypeDescription
		{
			get { throw new NotImplementedException(); }
		}
	}
}
