/*
 * Draws a four-step wizard breadcrumb and reports clicks on it. Setting CurrentStep recolors the
 * columns, bolds the label of the current step and fills the arrow after it. For example, step 3
 * makes the first three columns blue and the fourth gray, bolds the third label and fills
 * fourthPath. A click raises StepChanged with that step's number but does not change CurrentStep,
 * so a listener must set the step itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AutoMate.WorkflowWizard
{
    /// <summary>
    /// Interaction logic for WizardBreadcrumb.xaml
    /// </summary>
    public partial class WizardBreadcrumb : UserControl
    {
        /// <summary>
        /// The static brushes are shared by every breadcrumb instance.
        /// </summary>
        internal static SolidColorBrush blueBackground = new SolidColorBrush(Color.FromRgb(23, 101, 175));
        internal static SolidColorBrush grayBackground = new SolidColorBrush(Color.FromRgb(167, 170, 172));
        internal static SolidColorBrush noBackground = new SolidColorBrush(Colors.Transparent);

        public delegate void StepChangedEventHandler(object sender, int step);
        public event StepChangedEventHandler StepChanged;
        public void OnStepChanged(int stepNumber)
        {
            // Without subscribers a click has no effect.
            if (StepChanged != null)
            {
                this.StepChanged(this, stepNumber);
            }
        }

        public WizardBreadcrumb()
        {
            InitializeComponent();
        }

        /// <summary>
        /// CurrentStep is write-only; the step shown is kept only in the visuals.
        /// </summary>
        public int CurrentStep
        {
            set
            {
                SetBackgrounds(value);
                SetFontWeights(value);
                SetArrows(value);
            }
        }

        private void SetArrows(int currentStep)
        {
            // The arrow after the current step is filled, so step 4 or any value outside 1 to 3
            // leaves all arrows clear.
            secondPath.Fill = (currentStep == 1) ? blueBackground : noBackground;
            thirdPath.Fill = (currentStep == 2) ? blueBackground : noBackground;
            fourthPath.Fill = (currentStep == 3) ? blueBackground : noBackground;
        }

        private void SetBackgrounds(int currentStep)
        {

            // The first column stays blue whatever the step, even zero or negative.
            firstColumn.Background = blueBackground;

            // Columns up to the current step turn blue, so any value of 4 or more makes all four
            // blue.
            secondColumn.Background = (currentStep >= 2) ? blueBackground : grayBackground;
            thirdColumn.Background = (currentStep >= 3) ? blueBackground : grayBackground;
            fourthColumn.Background = (currentStep >= 4) ? blueBackground : grayBackground;
        }

        private void SetFontWeights(int currentStep)
        {
            // Outside 1 to 4 no label is bold.
            firstText.FontWeight = (currentStep == 1) ? FontWeights.Bold : FontWeights.Normal;
            secondText.FontWeight = (currentStep == 2) ? FontWeights.Bold : FontWeights.Normal;
            thirdText.FontWeight = (currentStep == 3) ? FontWeights.Bold : FontWeights.Normal;
            fourthText.FontWeight = (currentStep == 4) ? FontWeights.Bold : FontWeights.Normal;
        }

        /// <summary>
        /// Each handler only raises StepChanged and leaves the visuals unchanged.
        /// </summary>
        private void Step1_Click(object sender, RoutedEventArgs e)
        {
            this.OnStepChanged(1);
        }

        private void Step2_Click(object sender, RoutedEventArgs e)
        {
            this.OnStepChanged(2);
        }

        private void Step3_Click(object sender, RoutedEventArgs e)
        {
            this.OnStepChanged(3);
        }

        private void Step4_Click(object sender, RoutedEventArgs e)
        {
            this.OnStepChanged(4);
        }
    }

}
