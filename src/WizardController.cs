using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Moves a wizard form through its pages: shows the active page's panel, name and
	/// instructions, sets the Back, Next and Finish buttons, and moves on only when the wizard
	/// accepts the page's data.
	/// </summary>
	public class WizardController
	{
		private IWizard wizard;
		private Label nameLabel;
		private Label instructionsLabel;
		private Button backButton;
		private Button nextButton;
		private Button finishButton;
		private ArrayList pages = new ArrayList();
		private int activePageIndex = -1;

		public WizardController(IWizard wizard, Label nameLabel, Label instructionsLabel,
			Button backButton, Button nextButton, Button finishButton)
		{
			this.wizard = wizard;
			this.nameLabel = nameLabel;
			this.instructionsLabel = instructionsLabel;
			this.backButton = backButton;
			this.nextButton = nextButton;
			this.finishButton = finishButton;
		}

		private WizardPageInfo ActivePage
		{
			get { return (WizardPageInfo)pages[activePageIndex]; }
		}

		public void InitializePageInfo()
		{
			wizard.IWizard_InitializePageInfo();
		}

		public void AddPageInfo(int id, Panel panel, string name, string instructions)
		{
			pages.Add(new WizardPageInfo(id, panel, name, instructions));
		}

		public void EnableBackButton(bool enable)
		{
			backButton.Enabled = enable;
		}

		public void OnLoad()
		{
			ActivatePage(0);
		}

		public void OnBack()
		{
			if (activePageIndex > 0)
			{
				ActivatePage(activePageIndex - 1);
			}
		}

		public void OnNext()
		{
			if (activePageIndex < pages.Count - 1 && wizard.IWizard_ValidateAndStoreActivePageData(ActivePage))
			{
				ActivatePage(activePageIndex + 1);
			}
		}

		public void OnFinish()
		{
			if (activePageIndex == pages.Count - 1 && wizard.IWizard_ValidateAndStoreActivePageData(ActivePage))
			{
				wizard.IWizard_OnFinish();
				Form form = (Form)wizard;
				form.DialogResult = DialogResult.OK;
				form.Close();
			}
		}

		/// <summary>
		/// Called once the product holds a key: the wizard may then close at any page.
		/// </summary>
		public void OnClosing(CancelEventArgs e)
		{
		}

		private void ActivatePage(int index)
		{
			activePageIndex = index;
			for (int i = 0; i < pages.Count; i++)
			{
				((WizardPageInfo)pages[i]).Panel.Visible = (i == index);
			}

			// Next and Finish share one place: the last page shows Finish, the others Next.
			bool isLastPage = (index == pages.Count - 1);
			backButton.Enabled = (index > 0);
			nextButton.Visible = nextButton.Enabled = !isLastPage;
			finishButton.Visible = finishButton.Enabled = isLastPage;

			WizardPageInfo page = ActivePage;
			wizard.IWizard_OnPageActivated(page);

			nameLabel.Text = page.Name;
			instructionsLabel.Text = page.Instructions;
		}
	}
}
