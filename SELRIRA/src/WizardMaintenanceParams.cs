/*
 * Defines the ordered wizard pages, numbered 0 to 5, and the title, content and back, next and
 * close button states that each page exposes read-only.
 */
using System;
using System.Windows.Controls;

namespace SELRIRA
{
    public enum WizardPageLocation
    {
        PAGE1_INFO,
        PAGE2_CON,
        PAGE3_FW_FILE,
        PAGE4_BACKUPFILE,
        PAGE5_PROGRESS,
        PAGE6_RESULT
    };

    public interface IWizardMaintenancePage
    {
        String Title { get; }
        UserControl Content { get; }
        bool EnableNextButton { get; }
        bool EnableBackButton { get; }
        bool EnableCloseButton { get; }
    }
}
