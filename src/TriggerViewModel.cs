/*
 * Wraps a trigger GUI construct for WPF data binding and adds a trigger construct and binder built
 * through TriggerUISingleton. The constructor creates the construct from the trigger object, sets
 * its parent ID and name, and only then builds the binder from it. Name reads and writes through
 * to that construct. Description asks the trigger object for its details using the current binder,
 * so replacing the binder through SetBinder raises a Description change.
 */
using AutoMate.Constructs.v11;
using AutoMate.SMC.GUI;
using AutoMate.Triggers;
using AutoMate.Triggers.Stock.UI;
using System.ComponentModel;
using System.Windows.Media;

namespace AutoMate.WorkflowWizard
{
    public class TriggerViewModel : INotifyPropertyChanged
    {
        private TriggerGUIConstruct m_TriggerGUIConstruct;
        private TriggerConstruct m_TriggerConstruct;
        public IBinder m_Binder;

        public TriggerConstruct Construct
        {
            get { return m_TriggerConstruct; }
        }
        
        public Trigger Trigger
        {
            get { return m_TriggerGUIConstruct.TriggerObject; }
        }

        public IBinder Binder
        {
            get { return m_Binder; }
        }

        public string Name
        {
            get
            {
                // With no construct the getter returns an empty string instead of null.
                if (m_TriggerConstruct != null)
                    return m_TriggerConstruct.Name;
                return string.Empty;
            }
            set
            {
                // With no construct the setter drops the value and raises no notification.
                if (m_TriggerConstruct != null)
                {
                    m_TriggerConstruct.Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public Brush VectorDrawingBrush
        {
            get { return m_TriggerGUIConstruct.VectorDrawingBrush; }
        }

        public string Description
        {
            get
            {
                // Both the trigger object and the binder are needed, and the text is rebuilt on
                // every read, so bound views update only when a Description change is raised.
                if (m_TriggerGUIConstruct.TriggerObject != null && m_Binder != null)
                    return m_TriggerGUIConstruct.TriggerObject.GetDetails(m_Binder);
                return string.Empty;
            }
        }

        public TriggerViewModel(TriggerGUIConstruct triggerGUIConstruct, string parentID, string triggerName)
        {
            m_TriggerGUIConstruct = triggerGUIConstruct;
            m_TriggerConstruct = TriggerUISingleton.Instance.CreateTriggerConstruct(triggerGUIConstruct.TriggerObject);
            // ParentID and Name are set before the binder is created, because the binder is built
            // from this construct.
            m_TriggerConstruct.ParentID = parentID;
            m_TriggerConstruct.Name = triggerName;
            m_Binder = TriggerUISingleton.Instance.CreateAndInitializeBinder(m_TriggerConstruct);
        }

        public void SetBinder(IBinder binder)
        {
            m_Binder = binder;
            // Description depends on the binder, so it is announced after the swap.
            this.OnPropertyChanged("Description");
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // With no subscribers nothing is raised.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion
    }
}
