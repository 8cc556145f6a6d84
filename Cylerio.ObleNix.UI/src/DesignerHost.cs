using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Cylerio.ObleNix.UI
{
	/// <summary>
	/// Designer host of the dialog editor, built on the framework's DesignSurface. The surface
	/// finds the services the page puts into the given container (name creation, UI, toolbox,
	/// menu commands), and the host publishes the surface's selection and component change
	/// services back into that container, where the page looks for them.
	/// </summary>
	public class DesignerHost : IDesignerHost
	{
		#region Fields

		private DesignSurface surface;
		private IDesignerHost surfaceHost;
		private IServiceContainer serviceContainer;
		/// <summary>
		/// The surface's transactions behind the MegaDesignerTransactions handed out, innermost on top.
		/// </summary>
		private Stack transactions = new Stack();
		private ChangeService changeService;

		#endregion

		#region Constructor

		public DesignerHost(IServiceContainer serviceContainer)
		{
			this.serviceContainer = serviceContainer;
			surface = new DesignSurface(serviceContainer);
			surfaceHost = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
			Publish(typeof(ISelectionService));
			Publish(typeof(IComponentChangeService));
			((IComponentChangeService)surface.GetService(typeof(IComponentChangeService))).ComponentAdded += new ComponentEventHandler(OnComponentAdded);
			changeService = new ChangeService((IComponentChangeService)surface.GetService(typeof(IComponentChangeService)));
		}

		/// <summary>
		/// A control created by the designer (from the toolbox) is named after its site, as the
		/// page reads Control.Name for the Control row; under Mono, Control.Name does not fall back
		/// to the site's name by itself.
		/// </summary>
		private void OnComponentAdded(object sender, ComponentEventArgs e)
		{
			Control ctl = e.Component as Control;
			if (ctl != null && ctl.Site != null && (ctl.Name == null || ctl.Name.Length == 0))
				ctl.Name = ctl.Site.Name;
		}

		private void Publish(Type serviceType)
		{
			if (serviceContainer.GetService(serviceType) == null)
				serviceContainer.AddService(serviceType, surface.GetService(serviceType));
		}

		#endregion

		#region Transactions

		internal void OnTransactionClosing(bool commit)
		{
		}

		/// <summary>
		/// Ends the surface's transaction that the closed MegaDesignerTransaction stands for; the
		/// surface raises TransactionClosing and TransactionClosed to the subscribers.
		/// </summary>
		internal void OnTransactionClosed(bool commit)
		{
			if (transactions.Count == 0)
				return;
			DesignerTransaction t = (DesignerTransaction)transactions.Pop();
			if (commit)
				t.Commit();
			else
				t.Cancel();
		}

		public DesignerTransaction CreateTransaction()
		{
			return CreateTransaction(null);
		}

		public DesignerTransaction CreateTransaction(string description)
		{
			transactions.Push(description == null ? surfaceHost.CreateTransaction() : surfaceHost.CreateTransaction(description));
			return description == null ? new MegaDesignerTransaction(this) : new MegaDesignerTransaction(this, description);
		}

		public bool InTransaction
		{
			get { return surfaceHost.InTransaction; }
		}

		public string TransactionDescription
		{
			get { return surfaceHost.TransactionDescription; }
		}

		public event EventHandler TransactionOpening
		{
			add { surfaceHost.TransactionOpening += value; }
			remove { surfaceHost.TransactionOpening -= value; }
		}

		public event EventHandler TransactionOpened
		{
			add { surfaceHost.TransactionOpened += value; }
			remove { surfaceHost.TransactionOpened -= value; }
		}

		public event DesignerTransactionCloseEventHandler TransactionClosing
		{
			add { surfaceHost.TransactionClosing += value; }
			remove { surfaceHost.TransactionClosing -= value; }
		}

		public event DesignerTransactionCloseEventHandler TransactionClosed
		{
			add { surfaceHost.TransactionClosed += value; }
			remove { surfaceHost.TransactionClosed -= value; }
		}

		#endregion

		#region IDesignerHost

		public IContainer Container
		{
			get { return surfaceHost.Container; }
		}

		public bool Loading
		{
			get { return surfaceHost.Loading; }
		}

		public IComponent RootComponent
		{
			get { return surfaceHost.RootComponent; }
		}

		public string RootComponentClassName
		{
			get { return surfaceHost.RootComponentClassName; }
		}

		public void Activate()
		{
			surfaceHost.Activate();
		}

		/// <summary>
		/// The first component created becomes the root component (the dialog's Form).
		/// </summary>
		public IComponent CreateComponent(Type componentClass)
		{
			return surfaceHost.CreateComponent(componentClass);
		}

		public IComponent CreateComponent(Type componentClass, string name)
		{
			return surfaceHost.CreateComponent(componentClass, name);
		}

		public void DestroyComponent(IComponent component)
		{
			surfaceHost.DestroyComponent(component);
		}

		public IDesigner GetDesigner(IComponent component)
		{
			return surfaceHost.GetDesigner(component);
		}

		public Type GetType(string typeName)
		{
			return surfaceHost.GetType(typeName);
		}

		public object GetService(Type serviceType)
		{
			if (serviceType == typeof(IDesignerHost))
				return this;
			if (serviceType == typeof(IComponentChangeService))
				return changeService;
			return surface.GetService(serviceType);
		}

		public event EventHandler Activated
		{
			add { surfaceHost.Activated += value; }
			remove { surfaceHost.Activated -= value; }
		}

		public event EventHandler Deactivated
		{
			add { surfaceHost.Deactivated += value; }
			remove { surfaceHost.Deactivated -= value; }
		}

		public event EventHandler LoadComplete
		{
			add { surfaceHost.LoadComplete += value; }
			remove { surfaceHost.LoadComplete -= value; }
		}

		#endregion

		#region IServiceContainer

		public void AddService(Type serviceType, object serviceInstance)
		{
			serviceContainer.AddService(serviceType, serviceInstance);
		}

		public void AddService(Type serviceType, object serviceInstance, bool promote)
		{
			serviceContainer.AddService(serviceType, serviceInstance, promote);
		}

		public void AddService(Type serviceType, ServiceCreatorCallback callback)
		{
			serviceContainer.AddService(serviceType, callback);
		}

		public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
		{
			serviceContainer.AddService(serviceType, callback, promote);
		}

		public void RemoveService(Type serviceType)
		{
			serviceContainer.RemoveService(serviceType);
		}

		public void RemoveService(Type serviceType, bool promote)
		{
			serviceContainer.RemoveService(serviceType, promote);
		}

		#endregion

		#region ChangeService

		/// <summary>
		/// The component change service as the host hands it out. Mono's designer reports a
		/// property set to the value it already had (each step of a mouse drag until the control
		/// moves), and the page rebuilds the design surface on every change, which would end the
		/// drag; such changes are not passed on.
		/// </summary>
		private class ChangeService : IComponentChangeService
		{
			private IComponentChangeService surfaceService;

			public ChangeService(IComponentChangeService surfaceService)
			{
				this.surfaceService = surfaceService;
				surfaceService.ComponentChanged += new ComponentChangedEventHandler(OnSurfaceChanged);
			}

			public event ComponentChangedEventHandler ComponentChanged;

			private void OnSurfaceChanged(object sender, ComponentChangedEventArgs e)
			{
				if (e.Member != null && e.OldValue != null && e.OldValue.Equals(e.NewValue))
					return;
				if (ComponentChanged != null)
					ComponentChanged(this, e);
			}

			public event ComponentEventHandler ComponentAdded
			{
				add { surfaceService.ComponentAdded += value; }
				remove { surfaceService.ComponentAdded -= value; }
			}

			public event ComponentEventHandler ComponentAdding
			{
				add { surfaceService.ComponentAdding += value; }
				remove { surfaceService.ComponentAdding -= value; }
			}

			public event ComponentChangingEventHandler ComponentChanging
			{
				add { surfaceService.ComponentChanging += value; }
				remove { surfaceService.ComponentChanging -= value; }
			}

			public event ComponentEventHandler ComponentRemoved
			{
				add { surfaceService.ComponentRemoved += value; }
				remove { surfaceService.ComponentRemoved -= value; }
			}

			public event ComponentEventHandler ComponentRemoving
			{
				add { surfaceService.ComponentRemoving += value; }
				remove { surfaceService.ComponentRemoving -= value; }
			}

			public event ComponentRenameEventHandler ComponentRename
			{
				add { surfaceService.ComponentRename += value; }
				remove { surfaceService.ComponentRename -= value; }
			}

			public void OnComponentChanged(object component, MemberDescriptor member, object oldValue, object newValue)
			{
				surfaceService.OnComponentChanged(component, member, oldValue, newValue);
			}

			public void OnComponentChanging(object component, MemberDescriptor member)
			{
				surfaceService.OnComponentChanging(component, member);
			}
		}

		#endregion
	}
}
