namespace FenroNo
{
  partial class SelectOrgForm
  {
    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // SelectOrgForm - управляющие элементы создаются в конструкторе.
      // 
      this.Name = "SelectOrgForm";
      this.ResumeLayout(false);
    }
  }
}
