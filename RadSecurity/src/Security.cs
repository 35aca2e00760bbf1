/*
 * Shows and edits a controller's licensing state: the activation code, active axis count, serial,
 * time-lock conditions, internal clock and an admin password. After construction, Initialize must
 * be called to supply the registry key, driver, password and access level. It then applies the
 * stored code, works out which groups are enabled, and starts the one-second clock timer. SetACode
 * and CheckAccess are the central pair. SetACode tries the code against the time locks and the
 * driver and stores accepted codes in the registry, while CheckAccess recomputes enablement from
 * driver flags and access level and rebuilds the condition list. Button handlers open dialogs,
 * call TimeLock, then call CheckAccess to refresh.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using JalreRio;
using Function = MelneNex.Function;
using AccessLevel = MelneNex.AccessLevel;
using MelneNex.Controls;
using Microsoft.Win32;

namespace RadSecurity
{
    public class Security : UserControl
    {
        private Button TimeUpdate;
        /// <summary>
        /// RadPC and TimeLock stay null until Initialize receives a non-null driver. The click
        /// handlers dereference them directly and rely on CheckAccess having disabled their buttons
        /// in that case.
        /// </summary>
        private Driver RadPC;
        private TimeLock TimeLock;
        private AccessLevel myAccessLevel;
        /// <summary>
        /// Static, so every instance shares it and the latest Initialize call sets it for all.
        /// While it is null, SetACode and ACode_Validating do nothing.
        /// </summary>
        internal static RegistryKey myRootRegistry;
        /// <summary>
        /// Holds the controller's clock, not the PC's, and is shared by all instances. Until the
        /// first read it is default(DateTime), so day counts in CheckAccess would be measured from
        /// year 1.
        /// </summary>
        internal static DateTime Now;
        /// <summary>
        /// Set by Initialize and ChangePassword_Click. SetPasswordText reads its Length, so
        /// Initialize expects a non-null value.
        /// </summary>
        public string Password { get; private set; }
        private IContainer components;
        private GroupBox DateGroup;
        private Label TagNumber;
        private Label TimeL;
        private Label DateL;
        private GroupBox SecurityGroup;
        internal ListBox ConditionList;
        private Button AddCondition;
        private Button RemoveCondition;
        private GroupBox PasswordGroup;
        private Button ChangePassword;
        private GroupBox ActivationGroup;
        private Label Serial;
        private TextBox ACode;
        private Label ActiveAxes;
        private System.Windows.Forms.Timer ClockTimer;
        private Label Product;
        private Label WTimeL;

        public Security()
        {
            InitializeComponent();
        }

        public void Initialize(RegistryKey RootRegistry, Driver Driver, string Password, AccessLevel AccessLevel)
        {
            myRootRegistry = RootRegistry;
            myAccessLevel = AccessLevel;
            this.Password = Password;
            if (Driver != null)
            {
                RadPC = Driver;
                TimeLock = new TimeLock(Driver);
                // With this subscription, connecting or disconnecting the controller re-applies
                // the code and refreshes enablement.
                RadPC.OnlineChanged += new Driver.OnlineChangedEvent(RadPC_OnlineChanged);
                if ((RadPC.Status.Control & Driver.Controls.Online) != 0)
                {
                    // Now is only read while connected. Otherwise it keeps its last value until a
                    // timer tick updates it.
                    Now = TimeLock.DateTime;
                }
            }
            // SetACode runs before CheckAccess, because registering can change MemoryAccess and
            // the lock state that CheckAccess reads.
            SetACode();
            CheckAccess();
            // The timer is only enabled here, so before Initialize the clock labels keep their
            // designer text.
            ClockTimer.Enabled = true;
        }

        /// <summary>
        /// Value is not used, because both called methods read the online flag again from Status.
        /// </summary>
        private void RadPC_OnlineChanged(bool Value)
        {
            SetACode();
            CheckAccess();
        }

        private void SetPasswordText()
        {
            // An empty password shows "Add", and any non-empty one shows "Change".
            ChangePassword.Text = Password.Length > 0 ? "Change" : "Add";
        }

        private void CheckAccess()
        {
            #region Initialize Variables
            // Connected reads the Online bit and Locked reads the Simulation bit. masterAccess
            // depends on the AccessLevel enum ordering, so Admin and every level above it qualify.
            bool Connected = (RadPC != null && (RadPC.Status.Control & Driver.Controls.Online) != 0);
            bool Locked = (RadPC != null && (RadPC.Status.Control & Driver.Controls.Simulation) != 0);
            bool masterAccess = (myAccessLevel >= AccessLevel.Admin);
            bool flashAccess = (RadPC != null && TimeLock != null && TimeLock.MemoryAccess);
            #endregion
            #region Set Access
            PasswordGroup.Enabled = masterAccess;
            SetPasswordText();
            // Condition editing needs all four: online, admin, memory access, and not in
            // simulation.
            SecurityGroup.Enabled = (Connected && masterAccess && flashAccess && !Locked);
            // The list is always emptied, so a disconnect or lost access leaves no stale entries.
            ConditionList.Items.Clear();
            if(SecurityGroup.Enabled)
            {
                // A null result leaves the list empty, and AddCondition then stays enabled.
                DateTime[] Date = TimeLock.GetTimeLocks();
                if (Date != null)
                {
                    int i = 1;
                    if (RadPC.HardwareVersion == 40)
                    {
                        foreach (var d in Date)
                        {
                            // Hardware version 40 stores work-hour conditions rather than dates.
                            // The DateTime's binary form is read as ticks and turned into whole
                            // seconds. Each entry shows the lock hour and the hours left after
                            // WorkValue. For example, s = 36000 and WorkValue = 7200 shows "10 [
                            // 8H ]". Integer division truncates, so partial hours are dropped.
                            int s = (int)(d.ToBinary() / TimeSpan.TicksPerSecond);
                            ConditionList.Items.Add(i++ + " - " + s / 3600 + " [ " + ((s - TimeLock.WorkValue) / 3600) + "H ]");
                        }
                    }
                    else
                    {
                        // For example, a lock on 2030/01/10 with Now on 2030/01/01 shows "1 -
                        // 2030/01/10 [ 9D ]", and a past date gives a negative count. The "/" in
                        // the format is the culture's date separator.
                        foreach (var d in Date)
                            ConditionList.Items.Add(i++ + " - " + d.ToString("yyyy/MM/dd") + " [ " + (d.Date - Now.Date).Days + "D ]");
                    }
                }
            }
            // The controller list holds at most 24 conditions.
            AddCondition.Enabled = ConditionList.Items.Count < 24;
            // The list was just cleared and refilled, so SelectedIndex is -1 here and Remove stays
            // disabled until the user picks an entry.
            RemoveCondition.Enabled = ConditionList.SelectedIndex >= 0;
            // Unlike the conditions group, the clock group does not require admin access.
            DateGroup.Enabled = (Connected && !Locked);
            // The clock can only be set while no time lock exists.
            TimeUpdate.Enabled = (masterAccess && TimeLock != null && !TimeLock.TimeLockExist);
            #endregion
        }

        /// <summary>
        /// e is never read and Cancel is never set, so focus can always leave the box.
        /// Function.ToACode converts the typed text before it is applied.
        /// </summary>
        private void ACode_Validating(object sender, CancelEventArgs e)
        {
            if (myRootRegistry != null)
            {
                SetACode(Function.ToACode(ACode.Text));
                CheckAccess();
            }
        }

        /// <summary>
        /// With no argument, the stored registry code is re-applied. The text box shows AC whether
        /// or not any step accepts it.
        /// </summary>
        private void SetACode(string AC = null)
        {
            if (myRootRegistry == null)
                return;
            if (AC == null)
                AC = (string)myRootRegistry.GetValue("ACode", "");
            ACode.Text = AC;
            if (RadPC != null && (RadPC.Status.Control & Driver.Controls.Online) != 0)
            {
                // Clearing and modifying are tried before registration. If either accepts the
                // code, the method returns early, so axes, serial and the registry are left as
                // they were.
                if(TimeLock.ClearTimeLocks(AC))
                {
                    System.Windows.Forms.MessageBox.Show("Date conditions removed.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                if (TimeLock.ModifyTimeLock(AC))
                {
                    System.Windows.Forms.MessageBox.Show("Date conditions modified.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // Register returns the licensed axis count. Only a positive count stores the
                // driver's RegisterKey, not the typed text.
                int res = RadPC.Register(AC);
                if (res > 0)
                    myRootRegistry.SetValue("ACode", RadPC.RegisterKey);
                // The count is shown even when Register returns zero or less.
                ActiveAxes.Text = Dic("Active Axes") + ": " + res;
                Serial.Text = Dic("Serial") + ": " + RadPC.Serial;
                // The same code is also tried as a second registration and stored under SCode only
                // when accepted.
                if (RadPC.SCRegister(AC) > 0)
                {
                    System.Windows.Forms.MessageBox.Show(Dic("SimpleCAM Activated."), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    myRootRegistry.SetValue("SCode", AC);
                }
            }
            else
            {
                // While offline, the labels drop their values and keep only the captions.
                ActiveAxes.Text = Dic("Active Axes");
                Serial.Text = Dic("Serial");
            }
        }

        /// <summary>
        /// Returns the text unchanged, so every string passed through it is shown exactly as
        /// written.
        /// </summary>
        private string Dic(string Text)
        {
            return Text;
        }

        private void TimeUpdate_Click(object sender, EventArgs e)
        {
            // The caption is reset first so the " - ( Updated )" suffix is not appended twice.
            DateGroup.Text = "Internal Clock";
            // Without memory access, a clock activation code must be registered first. Cancelling
            // or a rejected code leaves the clock untouched.
            if (!TimeLock.MemoryAccess)
            {
                // The entered code is read afterwards from the static CodeForm.Code.
                var CodePF = new CodeForm("Clock Activation Code", RightToLeft, (Font)null);
                if (CodePF.ShowDialog() == DialogResult.OK)
                {
                    // Register's return value is ignored. Whether MemoryAccess became true decides
                    // success.
                    RadPC.Register(CodeForm.Code);
                    if (!TimeLock.MemoryAccess)
                    {
                        System.Windows.Forms.MessageBox.Show("Wrong code");
                        return;
                    }
                }
                else
                    return;
            }
            // The controller clock is set to the PC's local time.
            TimeLock.DateTime = DateTime.Now;
            DateGroup.Text += " - ( Updated )";
            CheckAccess();
        }

        /// <summary>
        /// Runs every 1000 ms, the interval set in InitializeComponent.
        /// </summary>
        private void ClockTimer_Tick(object sender, EventArgs e)
        {
            if (RadPC != null && (RadPC.Status.Control & Driver.Controls.Online) != 0)
            {
                // Now is refreshed every second, and CheckAccess uses it for the day counts.
                Now = TimeLock.DateTime;
                TimeL.Text = "Time: " + Now.ToString("HH:mm:ss");
                DateL.Text = "Date: " + Now.ToString("yyyy/MM/dd");
                Product.Text = "Product: " + TimeLock.ProductDate.ToString("yyyy/MM/dd");
                TagNumber.Text = "Tag Number: " + TimeLock.TagNumber;
                // WorkTime is shown as the property's string form, without formatting.
                WTimeL.Text = "Work Time: " + TimeLock.WorkTime;
            }
            else
            {
                WTimeL.Text = "Work Time";
                TimeL.Text = "Time";
                DateL.Text = "Date";
                Product.Text = "Product";
                TagNumber.Text = "Tag Number";
            }
        }

        private void AddCondition_Click(object sender, EventArgs e)
        {
            // Holding Ctrl adds several conditions at once. The list refreshes if any one of them
            // succeeded.
            if (Control.ModifierKeys == Keys.Control)
            {
                // TimeLocksForm exposes static Key and Date arrays that are indexed in parallel,
                // so Key must be at least as long as Date.
                if (new TimeLocksForm(RadPC.HardwareVersion).ShowDialog() == DialogResult.OK && TimeLocksForm.Date != null)
                {
                    bool res = false;
                    for (int i = 0; i < TimeLocksForm.Date.Length; i++)
                        res |= TimeLock.AddTimeLock(TimeLocksForm.Key[i], TimeLocksForm.Date[i]) >= 0;
                    if (res)
                    {
                        CheckAccess();
                        // Selecting the first entry triggers SelectedIndexChanged, which enables
                        // Remove.
                        ConditionList.SelectedIndex = 0;
                    }
                }
            }
            else if (new TimeLockForm(RadPC.HardwareVersion).ShowDialog() == DialogResult.OK)
            {
                // The single-entry dialog also exposes its result through static Key and Date
                // members.
                int res = TimeLock.AddTimeLock(TimeLockForm.Key, TimeLockForm.Date);
                if (res >= 0)
                {
                    CheckAccess();
                    // AddTimeLock returns the new entry's index, which matches its list position.
                    ConditionList.SelectedIndex = res;
                }
            }
        }

        /// <summary>
        /// Changing passes the current password to the dialog, and a first entry passes null.
        /// Cancelling leaves Password unchanged.
        /// </summary>
        private void ChangePassword_Click(object sender, EventArgs e)
        {
            if (Password.Length > 0)
            {
                if (new ChangePasswordForm("Change Password", Password, 16, RightToLeft, (Font)null).ShowDialog() == DialogResult.OK)
                    Password = ChangePasswordForm.Password;
            }
            else
            {
                if (new ChangePasswordForm("Enter Password", null, 16, RightToLeft, (Font)null).ShowDialog() == DialogResult.OK)
                    Password = ChangePasswordForm.Password;
            }
            // The button caption is refreshed so it moves from "Add" to "Change" after a first
            // password is set.
            SetPasswordText();
        }

        private void RemoveCondition_Click(object sender, EventArgs e)
        {
            // The && short-circuits, so the key dialog only opens when an entry is selected. The
            // key entered is read from the static PasswordForm.Password.
            if (ConditionList.SelectedIndex >= 0 && new PasswordForm("Key", null, 8, RightToLeft, Font).ShowDialog() == DialogResult.OK)
            {
                // The selected index is passed straight through. This relies on the list keeping
                // GetTimeLocks order.
                if (TimeLock.RemoveTimeLock(PasswordForm.Password, ConditionList.SelectedIndex) >= 0)
                    CheckAccess();
            }
        }

        private void ACode_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter applies the typed code at once rather than waiting for focus to leave.
            if (e.KeyChar == '\r')
            {
                // This passes null for sender and args, so ACode_Validating must not read them.
                ACode_Validating(null, null);
            }
            else if (e.KeyChar == (char)27)
            {
                // Escape passes no code, so the stored registry value is reloaded.
                SetACode();
            }
        }

        private void ConditionList_SelectedIndexChanged(object sender, EventArgs e)
        {
            RemoveCondition.Enabled = ConditionList.SelectedIndex >= 0;
        }

        #region Code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns ClockTimer, so disposing it also disposes the timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Starts DateGroup and RemoveCondition disabled and ClockTimer stopped until Initialize
        /// and CheckAccess run. ACode is limited to 19 characters.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.DateGroup = new System.Windows.Forms.GroupBox();
            this.WTimeL = new System.Windows.Forms.Label();
            this.Product = new System.Windows.Forms.Label();
            this.TagNumber = new System.Windows.Forms.Label();
            this.TimeL = new System.Windows.Forms.Label();
            this.DateL = new System.Windows.Forms.Label();
            this.TimeUpdate = new System.Windows.Forms.Button();
            this.SecurityGroup = new System.Windows.Forms.GroupBox();
            this.ConditionList = new System.Windows.Forms.ListBox();
            this.AddCondition = new System.Windows.Forms.Button();
            this.RemoveCondition = new System.Windows.Forms.Button();
            this.PasswordGroup = new System.Windows.Forms.GroupBox();
            this.ChangePassword = new System.Windows.Forms.Button();
            this.ActivationGroup = new System.Windows.Forms.GroupBox();
            this.Serial = new System.Windows.Forms.Label();
            this.ACode = new System.Windows.Forms.TextBox();
            this.ActiveAxes = new System.Windows.Forms.Label();
            this.ClockTimer = new System.Windows.Forms.Timer(this.components);
            this.DateGroup.SuspendLayout();
            this.SecurityGroup.SuspendLayout();
            this.PasswordGroup.SuspendLayout();
            this.ActivationGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // DateGroup
            // 
            this.DateGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.DateGroup.Controls.Add(this.WTimeL);
            this.DateGroup.Controls.Add(this.Product);
            this.DateGroup.Controls.Add(this.TagNumber);
            this.DateGroup.Controls.Add(this.TimeL);
            this.DateGroup.Controls.Add(this.DateL);
            this.DateGroup.Controls.Add(this.TimeUpdate);
            this.DateGroup.Enabled = false;
            this.DateGroup.Location = new System.Drawing.Point(0, 88);
            this.DateGroup.Margin = new System.Windows.Forms.Padding(0, 8, 8, 0);
            this.DateGroup.Name = "DateGroup";
            this.DateGroup.Padding = new System.Windows.Forms.Padding(0);
            this.DateGroup.Size = new System.Drawing.Size(260, 189);
            this.DateGroup.TabIndex = 15;
            this.DateGroup.TabStop = false;
            this.DateGroup.Text = "Internal Clock";
            // 
            // WTimeL
            // 
            this.WTimeL.AutoSize = true;
            this.WTimeL.Location = new System.Drawing.Point(8, 32);
            this.WTimeL.Margin = new System.Windows.Forms.Padding(8);
            this.WTimeL.Name = "WTimeL";
            this.WTimeL.Size = new System.Drawing.Size(76, 17);
            this.WTimeL.TabIndex = 5;
            this.WTimeL.Text = "Work Time";
            // 
            // Product
            // 
            this.Product.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Product.AutoSize = true;
            this.Product.Location = new System.Drawing.Point(8, 127);
            this.Product.Margin = new System.Windows.Forms.Padding(8);
            this.Product.Name = "Product";
            this.Product.Size = new System.Drawing.Size(91, 17);
            this.Product.TabIndex = 4;
            this.Product.Text = "Product Date";
            // 
            // TagNumber
            // 
            this.TagNumber.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.TagNumber.AutoSize = true;
            this.TagNumber.Location = new System.Drawing.Point(8, 158);
            this.TagNumber.Margin = new System.Windows.Forms.Padding(8, 8, 8, 16);
            this.TagNumber.Name = "TagNumber";
            this.TagNumber.Size = new System.Drawing.Size(87, 17);
            this.TagNumber.TabIndex = 3;
            this.TagNumber.Text = "Tag Number";
            // 
            // TimeL
            // 
            this.TimeL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.TimeL.AutoSize = true;
            this.TimeL.Location = new System.Drawing.Point(8, 65);
            this.TimeL.Margin = new System.Windows.Forms.Padding(8);
            this.TimeL.Name = "TimeL";
            this.TimeL.Size = new System.Drawing.Size(39, 17);
            this.TimeL.TabIndex = 2;
            this.TimeL.Text = "Time";
            // 
            // DateL
            // 
            this.DateL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.DateL.AutoSize = true;
            this.DateL.Location = new System.Drawing.Point(8, 96);
            this.DateL.Margin = new System.Windows.Forms.Padding(8);
            this.DateL.Name = "DateL";
            this.DateL.Size = new System.Drawing.Size(38, 17);
            this.DateL.TabIndex = 1;
            this.DateL.Text = "Date";
            // 
            // TimeUpdate
            // 
            this.TimeUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.TimeUpdate.Location = new System.Drawing.Point(156, 149);
            this.TimeUpdate.Margin = new System.Windows.Forms.Padding(8);
            this.TimeUpdate.Name = "TimeUpdate";
            this.TimeUpdate.Size = new System.Drawing.Size(96, 32);
            this.TimeUpdate.TabIndex = 0;
            this.TimeUpdate.Text = "Update";
            this.TimeUpdate.UseVisualStyleBackColor = true;
            this.TimeUpdate.Click += new System.EventHandler(this.TimeUpdate_Click);
            // 
            // SecurityGroup
            // 
            this.SecurityGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.SecurityGroup.Controls.Add(this.ConditionList);
            this.SecurityGroup.Controls.Add(this.AddCondition);
            this.SecurityGroup.Controls.Add(this.RemoveCondition);
            this.SecurityGroup.Location = new System.Drawing.Point(268, 88);
            this.SecurityGroup.Margin = new System.Windows.Forms.Padding(0);
            this.SecurityGroup.Name = "SecurityGroup";
            this.SecurityGroup.Padding = new System.Windows.Forms.Padding(0);
            this.SecurityGroup.Size = new System.Drawing.Size(264, 189);
            this.SecurityGroup.TabIndex = 14;
            this.SecurityGroup.TabStop = false;
            this.SecurityGroup.Text = "Conditions";
            // 
            // ConditionList
            // 
            this.ConditionList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ConditionList.FormattingEnabled = true;
            this.ConditionList.IntegralHeight = false;
            this.ConditionList.ItemHeight = 16;
            this.ConditionList.Location = new System.Drawing.Point(9, 32);
            this.ConditionList.Margin = new System.Windows.Forms.Padding(8, 8, 0, 8);
            this.ConditionList.Name = "ConditionList";
            this.ConditionList.Size = new System.Drawing.Size(144, 148);
            this.ConditionList.TabIndex = 3;
            this.ConditionList.SelectedIndexChanged += new System.EventHandler(this.ConditionList_SelectedIndexChanged);
            // 
            // AddCondition
            // 
            this.AddCondition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.AddCondition.Location = new System.Drawing.Point(160, 109);
            this.AddCondition.Margin = new System.Windows.Forms.Padding(8);
            this.AddCondition.Name = "AddCondition";
            this.AddCondition.Size = new System.Drawing.Size(96, 32);
            this.AddCondition.TabIndex = 2;
            this.AddCondition.Text = "Add";
            this.AddCondition.UseVisualStyleBackColor = true;
            this.AddCondition.Click += new System.EventHandler(this.AddCondition_Click);
            // 
            // RemoveCondition
            // 
            this.RemoveCondition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.RemoveCondition.Enabled = false;
            this.RemoveCondition.Location = new System.Drawing.Point(160, 148);
            this.RemoveCondition.Margin = new System.Windows.Forms.Padding(8);
            this.RemoveCondition.Name = "RemoveCondition";
            this.RemoveCondition.Size = new System.Drawing.Size(96, 32);
            this.RemoveCondition.TabIndex = 0;
            this.RemoveCondition.Text = "Remove";
            this.RemoveCondition.UseVisualStyleBackColor = true;
            this.RemoveCondition.Click += new System.EventHandler(this.RemoveCondition_Click);
            // 
            // PasswordGroup
            // 
            this.PasswordGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.PasswordGroup.Controls.Add(this.ChangePassword);
            this.PasswordGroup.Location = new System.Drawing.Point(420, 0);
            this.PasswordGroup.Margin = new System.Windows.Forms.Padding(8, 16, 8, 8);
            this.PasswordGroup.Name = "PasswordGroup";
            this.PasswordGroup.Padding = new System.Windows.Forms.Padding(0);
            this.PasswordGroup.Size = new System.Drawing.Size(112, 72);
            this.PasswordGroup.TabIndex = 13;
            this.PasswordGroup.TabStop = false;
            this.PasswordGroup.Text = "Password";
            // 
            // ChangePassword
            // 
            this.ChangePassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ChangePassword.Location = new System.Drawing.Point(8, 31);
            this.ChangePassword.Margin = new System.Windows.Forms.Padding(8);
            this.ChangePassword.Name = "ChangePassword";
            this.ChangePassword.Size = new System.Drawing.Size(96, 32);
            this.ChangePassword.TabIndex = 0;
            this.ChangePassword.Text = "Change";
            this.ChangePassword.UseVisualStyleBackColor = true;
            this.ChangePassword.Click += new System.EventHandler(this.ChangePassword_Click);
            // 
            // ActivationGroup
            // 
            this.ActivationGroup.Controls.Add(this.Serial);
            this.ActivationGroup.Controls.Add(this.ACode);
            this.ActivationGroup.Controls.Add(this.ActiveAxes);
            this.ActivationGroup.Location = new System.Drawing.Point(0, 0);
            this.ActivationGroup.Margin = new System.Windows.Forms.Padding(0);
            this.ActivationGroup.Name = "ActivationGroup";
            this.ActivationGroup.Padding = new System.Windows.Forms.Padding(0);
            this.ActivationGroup.Size = new System.Drawing.Size(412, 72);
            this.ActivationGroup.TabIndex = 12;
            this.ActivationGroup.TabStop = false;
            this.ActivationGroup.Text = "Activation Code";
            // 
            // Serial
            // 
            this.Serial.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Serial.AutoSize = true;
            this.Serial.Location = new System.Drawing.Point(8, 43);
            this.Serial.Margin = new System.Windows.Forms.Padding(0);
            this.Serial.Name = "Serial";
            this.Serial.Size = new System.Drawing.Size(44, 17);
            this.Serial.TabIndex = 11;
            this.Serial.Text = "Serial";
            // 
            // ACode
            // 
            this.ACode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ACode.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ACode.Location = new System.Drawing.Point(113, 40);
            this.ACode.Margin = new System.Windows.Forms.Padding(8);
            this.ACode.MaxLength = 19;
            this.ACode.Name = "ACode";
            this.ACode.Size = new System.Drawing.Size(182, 29);
            this.ACode.TabIndex = 6;
            this.ACode.Text = "0000-0000-0000-0000";
            this.ACode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ACode_KeyPress);
            this.ACode.Validating += new System.ComponentModel.CancelEventHandler(this.ACode_Validating);
            // 
            // ActiveAxes
            // 
            this.ActiveAxes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ActiveAxes.AutoSize = true;
            this.ActiveAxes.Location = new System.Drawing.Point(300, 43);
            this.ActiveAxes.Name = "ActiveAxes";
            this.ActiveAxes.Size = new System.Drawing.Size(80, 17);
            this.ActiveAxes.TabIndex = 7;
            this.ActiveAxes.Text = "Active Axes";
            // 
            // ClockTimer
            // 
            this.ClockTimer.Interval = 1000;
            this.ClockTimer.Tick += new System.EventHandler(this.ClockTimer_Tick);
            // 
            // Security
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.DateGroup);
            this.Controls.Add(this.SecurityGroup);
            this.Controls.Add(this.PasswordGroup);
            this.Controls.Add(this.ActivationGroup);
            this.Margin = new System.Windows.Forms.Padding(8);
            this.MinimumSize = new System.Drawing.Size(532, 250);
            this.Name = "Security";
            this.Size = new System.Drawing.Size(532, 277);
            this.DateGroup.ResumeLayout(false);
            this.DateGroup.PerformLayout();
            this.SecurityGroup.ResumeLayout(false);
            this.PasswordGroup.ResumeLayout(false);
            this.ActivationGroup.ResumeLayout(false);
            this.ActivationGroup.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
