namespace Melbevik.SmsPress
{
	/// <summary>
	/// A wizard form driven by a WizardController: it names its pages, reacts to a page being
	/// shown, validates the page before moving on and completes on Finish.
	/// </summary>
	public interface IWizard
	{
		void IWizard_InitializePageInfo();

		void IWizard_OnPageActivated(WizardPageInfo pageInfo);

		bool IWizard_ValidateAndStoreActivePageData(WizardPageInfo pageInfo);

		void IWizard_OnFinish();
	}
}
