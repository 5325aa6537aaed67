// Small replacement for the IceEngine framework: notifications, one facade for the whole run, and
// mediators that register for the notifications they list.
using System.Collections.Generic;
using IceEngine.Patterns;

namespace IceEngine.Interfaces
{
    public interface INotification
    {
        string Name { get; }
        object Body { get; }
    }

    public interface IFacade
    {
        void SendNotification(string notificationName, object body = null);
        void RegisterMediator(Mediator mediator);
        void RemoveMediator(string mediatorName);
    }
}

namespace IceEngine.Patterns
{
    using IceEngine.Interfaces;

    public class Notification : INotification
    {
        public Notification(string name, object body)
        {
            Name = name;
            Body = body;
        }

        public string Name { get; private set; }
        public object Body { get; private set; }
    }

    public class Facade : IFacade
    {
        private static Facade _instance;
        private readonly List<Mediator> mediators = new List<Mediator>();

        static Facade()
        {
            UnityEngine.Host.Resetting += () => _instance = null;
        }

        public static IFacade Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Facade();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Reaches each registered mediator that lists it, even one that removes itself meanwhile.
        /// </summary>
        public void SendNotification(string notificationName, object body = null)
        {
            INotification notification = new Notification(notificationName, body);
            foreach (Mediator mediator in mediators.ToArray())
            {
                if (mediators.Contains(mediator) && mediator.ListNotificationInterests().Contains(notificationName))
                {
                    mediator.HandleNotification(notification);
                }
            }
        }

        /// <summary>
        /// A second mediator of a registered name is ignored.
        /// </summary>
        public void RegisterMediator(Mediator mediator)
        {
            if (mediators.Exists(m => m.MediatorName == mediator.MediatorName))
            {
                return;
            }
            mediators.Add(mediator);
            mediator.OnRegister();
        }

        public void RemoveMediator(string mediatorName)
        {
            mediators.RemoveAll(m => m.MediatorName == mediatorName);
        }
    }

    public class Mediator
    {
        public const string NAME = "Mediator";

        public Mediator(string mediatorName)
        {
            MediatorName = mediatorName;
        }

        public string MediatorName { get; private set; }

        public virtual void OnRegister()
        {
        }

        public virtual IList<string> ListNotificationInterests()
        {
            return new List<string>();
        }

        public virtual void HandleNotification(INotification notification)
        {
        }
    }
}
