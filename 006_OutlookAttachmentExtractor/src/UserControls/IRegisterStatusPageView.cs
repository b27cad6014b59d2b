/*
 * Declares how a registration view is told which status to show.
 */
namespace OutlookAttachmentExtractor.UserControls
{
    public interface IRegisterStatusPageView
    {
        void SetStatus(ucRegisterStatusPageView.RegisterStatus status);
    }
}
