/*
 * Declares how a registration view hands over the entered key.
 */
namespace OutlookAttachmentExtractor.UserControls
{
  public interface IRegisterKeyPageView
  {
    string GetKey();
  }
}
