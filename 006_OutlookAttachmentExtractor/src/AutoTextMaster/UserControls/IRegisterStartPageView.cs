/*
 * Declares a view contract that reports whether an upgrade is possible and reads whether the user
 * chose to upgrade.
 */
namespace AutoTextMaster.UserControls
{
  public interface IRegisterStartPageView
  {
    void SetUpgradableStatus(bool upgradable);
    bool GetUpgradeSelected();
  }
}
