/*
 * A WPF dialog for choosing LDT and/or IES photometry export, an output folder and, optionally, a
 * rotation angle. The choices are kept in static properties, so each new dialog starts from the
 * values committed by an earlier one. The constructor restores the check boxes and the path from
 * that static state. The check box handlers update ExportFileTypes and the Export button's enabled
 * state as the user toggles. OnStart copies the path, the angle and the check box states into the
 * statics before closing with a true DialogResult, while OnCancel closes without copying them.
 */
using Landeno.PhotometryExport.Model.Enumerations;
using Ookii.Dialogs.Wpf;
using System;
using System.IO;
using System.Windows;
using static Landeno.PlugInComponents.Translations.Translations;

namespace Landeno.PhotometryExport.Gui;

/// <summary>
///     Interaction logic for PhotometryExportDialog.xaml
/// </summary>
public partial class PhotometryExportDialog : Window
{
    /// <summary>
    /// Holds the angle edited in this dialog; it reaches the static RotationAngle only when OnStart
    /// runs.
    /// </summary>
    private double _rotationAngle;

    #region Constructor

    public PhotometryExportDialog(bool isRotationCheckBoxVisible = false)
    {
        InitializeComponent();
        _rotationAngle = 0;
        // Clears only the Ldt and Ies flags and leaves any other flags as they are, so that in
        // this file only the check box handlers set them again.
        ExportFileTypes &= ~(FileType.Ldt | FileType.Ies);
        ExportLdtCheckBox.IsChecked = ExportLdtCheckBoxIsChecked;
        ExportIesCheckBox.IsChecked = ExportIesCheckBoxIsChecked;
        // Example: if both remembered states are false, the dialog opens with Export disabled
        // until a format is checked.
        ExportButton.IsEnabled = ExportLdtCheckBoxIsChecked || ExportIesCheckBoxIsChecked;

        // Hidden rather than Collapsed, so the hidden controls still take up their layout space.
        RotationAngleNumericUpDown.Visibility = isRotationCheckBoxVisible ? Visibility.Visible : Visibility.Hidden;
        Unit.Visibility = RotationAngleNumericUpDown.Visibility;
        RotationInfoTextBox.Visibility = RotationAngleNumericUpDown.Visibility;
        ExportProgress.Visibility = System.Windows.Visibility.Hidden;
        ProgressBarTextBox.Visibility = ExportProgress.Visibility;
        Title = Landeno.PlugInComponents.Translations.Translations.PhotometryExport;
        GroupBox.Header = ExportFormat;
        ExportButton.Content = OK;
        CancelButton.Content = Cancel;
        ExportIesCheckBox.Content = Ies;
        ExportLdtCheckBox.Content = Ldt;
        RotationInfoTextBox.Text = RotationG0;
        Unit.Text = DegreesUnit;
        ExportButton.Content = OK;
        CancelButton.Content = Cancel;
        GroupBox.Header = ExportFormat;
        // With no remembered path, the field starts at the desktop folder.
        ExportPathTextBox.Text = string.IsNullOrWhiteSpace(ExportPath) ? Environment.GetFolderPath(Environment.SpecialFolder.Desktop) : ExportPath;
    }

    #endregion Constructor

    #region Properties

    /// <summary>
    /// These instance getters return the static values, so they show the last committed state
    /// rather than unconfirmed edits.
    /// </summary>
    public bool GetLdtChecked => ExportLdtCheckBoxIsChecked;
    public bool GetIesChecked => ExportIesCheckBoxIsChecked;
    public string GetExportPath => ExportPath;
    public FileType GetExportFileTypes => ExportFileTypes;
    public double GetRotationAngle => RotationAngle;

    public static bool ExportLdtCheckBoxIsChecked { get; set; }
    public static bool ExportIesCheckBoxIsChecked { get; set; }
    public static string ExportPath { get; set; }
    public static double RotationAngle { get; private set; }
    public static FileType ExportFileTypes { get; private set; }
    #endregion Properties

    #region Methods

    public void SetTitle(string newTitle)
    {
        Title = newTitle;
    }

    public void SetGroupBoxHeader(string newGroupBoxHeader)
    {
        GroupBox.Header = newGroupBoxHeader;
    }

    public void SetExportButtonContent(string newExportButtonContent)
    {
        ExportButton.Content = newExportButtonContent;
    }

    public void SetCancelButtonContent(string newCancelButtonContent)
    {
        CancelButton.Content = newCancelButtonContent;
    }

    public void SetLdtCheckBoxContent(string newLdtCheckBoxContent)
    {
        ExportLdtCheckBox.Content = newLdtCheckBoxContent;
    }

    public void SetIesCheckBoxContent(string newIesCheckBoxContent)
    {
        ExportIesCheckBox.Content = newIesCheckBoxContent;
    }

    public void SetUnit(string newUnit)
    {
        Unit.Text = newUnit;
    }

    public void SetOpenPathSelectionContent(string newOpenPathSelectionContent)
    {
        OpenPathSelection.Content = newOpenPathSelectionContent;
    }


    private void ExportPathChanged(object sender, RoutedEventArgs e)
    {
        // An empty or nonexistent folder is rejected with a message, and the text is reset to the
        // desktop folder.
        if (string.IsNullOrWhiteSpace(ExportPathTextBox.Text) || !Directory.Exists(ExportPathTextBox.Text))
        {
            MessageBox.Show(UnexpectedErrorOccured);
            ExportPathTextBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        }
    }

    private void OnSelectExportPath(object sender, RoutedEventArgs e)
    {
        var folderBrowserDialog = new VistaFolderBrowserDialog
        {
            SelectedPath = string.IsNullOrWhiteSpace(ExportPathTextBox.Text) || !Directory.Exists(ExportPathTextBox.Text)
                ? Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "//"
                : ExportPathTextBox.Text + "//"
        };

        // The path is taken only when the browser is confirmed and returns a non-blank path, so
        // cancelling keeps the current text.
        if (folderBrowserDialog.ShowDialog() == true && !string.IsNullOrWhiteSpace(folderBrowserDialog.SelectedPath))
        {
            ExportPathTextBox.Text = folderBrowserDialog.SelectedPath;
        }
    }

    private void LdtExportChanged(object sender, RoutedEventArgs e)
    {
        // GetValueOrDefault counts an indeterminate (null) check box as unchecked.
        ExportButton.IsEnabled = ExportLdtCheckBox.IsChecked.GetValueOrDefault() || ExportIesCheckBox.IsChecked.GetValueOrDefault();

        // ExportFileTypes changes as soon as the box is toggled, so OnCancel does not undo it.
        if (ExportLdtCheckBox.IsChecked.GetValueOrDefault())
        {
            ExportFileTypes |= FileType.Ldt;
        }
        else
        {
            ExportFileTypes &= ~FileType.Ldt;
        }
    }

    private void IesExportChanged(object sender, RoutedEventArgs e)
    {
        ExportButton.IsEnabled = ExportLdtCheckBox.IsChecked.GetValueOrDefault() || ExportIesCheckBox.IsChecked.GetValueOrDefault();

        if (ExportIesCheckBox.IsChecked.GetValueOrDefault())
        {
            ExportFileTypes |= FileType.Ies;
        }
        else
        {
            ExportFileTypes &= ~FileType.Ies;
        }
    }

    private void RotationAngleChanged(object sender, RoutedEventArgs e)
    {
        // A null value from the control keeps the previous angle.
        if (RotationAngleNumericUpDown.Value.HasValue)
            _rotationAngle = RotationAngleNumericUpDown.Value.Value;
    }

    private void OnStart(object sender, RoutedEventArgs e)
    {
        // The path and angle are committed here, on confirmation only.
        ExportPath = ExportPathTextBox.Text;
        RotationAngle = _rotationAngle;

        // An indeterminate check box leaves the remembered state unchanged.
        if (ExportLdtCheckBox.IsChecked != null)
        {
            ExportLdtCheckBoxIsChecked = ExportLdtCheckBox.IsChecked.Value;
        }

        if (ExportIesCheckBox.IsChecked != null)
        {
            ExportIesCheckBoxIsChecked = ExportIesCheckBox.IsChecked.Value;
        }

        // Setting DialogResult closes a dialog that was shown with ShowDialog, and that call then
        // returns true.
        DialogResult = true;
    }

    private void OnCancel(object sender, RoutedEventArgs e)
    {
        // Closes with false, leaving the remembered path, angle and check box states as they were.
        DialogResult = false;
    }

    #endregion Methods
}
