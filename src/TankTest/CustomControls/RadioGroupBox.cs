/*
 * A group box that tracks the checked child radio button by the integer parsed from its Tag. Each
 * radio button added as a child gets a CheckedChanged handler, which stores that integer and
 * raises SelectedChanged. Setting Selected checks the first child radio button whose Tag matches
 * the value, so the handler also runs and raises the event. A value with no matching button is
 * ignored and the previous selection stays.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TankTest.CustomControls
{
    public class RadioGroupBox : Infragistics.Win.Misc.UltraGroupBox
    {
        #region Constructors

        public RadioGroupBox()
        {
            HeaderAppearance.ForeColor = Color.DodgerBlue;
            HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
        }

        #endregion


        #region Properties

        private int _selected;
        public int Selected
        {
            get { return _selected; }

            set
            {
                int id = 0;
                var radioButton = Controls
                                    .OfType<RadioButton>()
                                    .FirstOrDefault(radio => radio.Tag != null &&
                                                             int.TryParse(radio.Tag.ToString(), out id) && id == value
                                    );
                if (radioButton != null)
                {
                    radioButton.Checked = true;
                    // Here id equals value, because FirstOrDefault stops at the match.
                    _selected = id;
                }
            }
        }

        #endregion


        #region Events

        /// <summary>
        /// The empty default handler lets the event be raised without a null check.
        /// </summary>
        public event EventHandler SelectedChanged = delegate { };

        #endregion


        #region Mehtods

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            var radioButton = (e.Control as RadioButton);
            if (radioButton != null)
            {
                radioButton.CheckedChanged += radioButton_CheckedChanged;
            }
        }


        void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            var radioButton = sender as RadioButton;
            int id = 0;
            // The Checked test skips the button being unchecked, so each change raises the event
            // once. A Tag that does not parse leaves _selected unchanged.
            if (radioButton.Checked && radioButton.Tag != null && int.TryParse(radioButton.Tag.ToString(), out id))
            {
                _selected = id;
                SelectedChanged(this, new EventArgs());
            }
        }

        #endregion
    }
}
