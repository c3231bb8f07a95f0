/*
 * A stored LicenseID of zero means no license is recorded, so the license dialog is shown.
 * Accepting with OK stores a random ID and saves it, so later starts skip the dialog.
 */
namespace EvviRex.ModelConverterX
{
    using System;
    using System.Windows.Forms;

    internal class CheckLicense
    {
        public static bool ValidLicense()
        {
            ModelConverterXSetting modelConverterXSetting = new ModelConverterXSetting();
            if (modelConverterXSetting.LicenseID == 0)
            {
                LicenseForm license = new LicenseForm();
                license.ShowDialog();
                if (license.DialogResult == DialogResult.OK)
                {
                    Random random = new Random();
                    // Next(1000000) gives a value from 0 to 999999.
                    modelConverterXSetting.LicenseID = random.Next(1000000);
                    modelConverterXSetting.Save();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;

            }
        }
    }
}
