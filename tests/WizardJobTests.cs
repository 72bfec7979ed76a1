using System.Collections.Generic;
using SELRIRA;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Job 38, the firmware-update wizard: its pages are WPF controls, so only the page order
    /// MaintenanceWizardWindow.FillWizardPages sets up runs here (with the six keys it uses and no
    /// page content).
    /// </summary>
    public class WizardJobTests
    {
        [Fact]
        public void TheWizard_WalksItsSixPagesInOrderAndStartsOverFromTheResult()
        {
            var wizardPages = new WizardPageCollection();
            var shown = new List<WizardPageLocation>();
            wizardPages.WizardPageLocationChanged += e => shown.Add(e.PageLocation);
            for (int page = 0; page < 6; page++)
                wizardPages.Add(page, null);

            wizardPages.MovePageFirst();
            for (int next = 0; next < 6; next++)
                wizardPages.MovePageNext();
            wizardPages.MovePagePrevious();
            wizardPages.MovePageFirst();

            Assert.Equal(new[]
            {
                WizardPageLocation.PAGE1_INFO, WizardPageLocation.PAGE2_CON, WizardPageLocation.PAGE3_FW_FILE,
                WizardPageLocation.PAGE4_BACKUPFILE, WizardPageLocation.PAGE5_PROGRESS, WizardPageLocation.PAGE6_RESULT,
                WizardPageLocation.PAGE5_PROGRESS, WizardPageLocation.PAGE1_INFO
            }, shown.ToArray());
        }
    }
}
