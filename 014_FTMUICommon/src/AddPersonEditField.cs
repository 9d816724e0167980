/*
 * Sets the inline person-name entry control's back color, then adds tooltips and icons to its OK,
 * continue and cancel buttons.
 */
namespace FTM.UI.Common;

[global::System.ComponentModel.ToolboxItem(false)]
public partial class AddPersonEditField : global::System.Windows.Forms.UserControl {
    public AddPersonEditField() {

        //This call is required by the Windows Form Designer.
        InitializeComponent();

        BackColor = global::FTM.Shared.Settings.Default.ControlLightColor;

        //Add any initialization after the InitializeComponent() call
        toolTip = new global::System.Windows.Forms.ToolTip(components) {
            Active = true,
            ReshowDelay = 500
        };

        // The tooltip belongs to components, so the Dispose override releases it with the control.
        toolTip.SetToolTip(buttonOK, global::FTM.Shared.GlobalStrings.TooltipOk);
        toolTip.SetToolTip(buttonTab, global::FTM.Shared.GlobalStrings.TooltipContinueDataEntry);
        toolTip.SetToolTip(buttonCancel, global::FTM.Shared.GlobalStrings.TooltipCancel);

        // The button indices below follow this add order (0 check, 1 cross, 2 arrow), so
        // reordering these calls swaps the icons.
        imageListAddPersonButtons.Images.Add(global::FTM.Shared.GlobalResources.Pedigree_OK_check);
        imageListAddPersonButtons.Images.Add(global::FTM.Shared.GlobalResources.Pedigree_Cancel_x);
        imageListAddPersonButtons.Images.Add(global::FTM.Shared.GlobalResources.Tab_arrow);

        buttonOK.ImageIndex = 0;
        buttonCancel.ImageIndex = 1;
        buttonTab.ImageIndex = 2;
    }
} 
