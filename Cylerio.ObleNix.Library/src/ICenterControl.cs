using System;
using System.Data;
using Cylerio.ObleNix.Plugins;

namespace Cylerio.ObleNix.Library
{
	/// <summary>
	/// A page shown in the main form's central area. The host calls AssignMainForm and
	/// AssignProject, then Attach; Detach when the page is removed; RefreshContents when the
	/// settings or the project change under it.
	/// </summary>
	public interface ICenterControl
	{
		void AssignMainForm(IMainForm mainForm);
		void AssignProject(DataSet project);
		void Attach();
		void Detach();
		void RefreshContents();
	}
}
