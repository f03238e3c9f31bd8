/*
 * Devices come from Camera.Instance. Choosing a device refills the resolution list, Preview
 * restarts the stream into vspPreview, and Save stores the device name and resolution index in
 * local settings. LoadDevices relies on the device-change handler: selecting the saved device
 * fills cbResolution before the saved resolution index is checked against it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AForge.Controls;
using AlsaTec.Tools;

namespace AlsaTec
{
    /// <summary>
    /// 摄像头设置：选择设备和分辨率并预览，保存到本地设置 CameraName、Resolution(分辨率序号)
    /// </summary>
    public class FormCameraSetting : Form
    {
        private readonly ComboBox cbDevice = new ComboBox();
        private readonly ComboBox cbResolution = new ComboBox();
        private readonly VideoSourcePlayer vspPreview = new VideoSourcePlayer();
        private readonly Button btnPreview = new Button();
        private readonly Button btnSave = new Button();
        private readonly Label lblResult = new Label();

        public FormCameraSetting()
        {
            Text = "摄像头设置";
            ClientSize = new Size(500, 420);
            StartPosition = FormStartPosition.CenterParent;
            cbDevice.DropDownStyle = ComboBoxStyle.DropDownList;
            cbResolution.DropDownStyle = ComboBoxStyle.DropDownList;
            cbDevice.SetBounds(80, 10, 400, 24);
            cbResolution.SetBounds(80, 44, 400, 24);
            vspPreview.SetBounds(10, 78, 480, 270);
            btnPreview.SetBounds(280, 380, 100, 30);
            btnPreview.Text = "预览";
            btnSave.SetBounds(390, 380, 100, 30);
            btnSave.Text = "保存";
            lblResult.SetBounds(10, 356, 480, 20);
            lblResult.Name = "lblResult";
            Controls.AddRange(new Control[] { new Label { Text = "摄像头", Location = new Point(10, 14), AutoSize = true }, cbDevice,
                new Label { Text = "分辨率", Location = new Point(10, 48), AutoSize = true }, cbResolution, vspPreview, btnPreview, btnSave, lblResult });

            cbDevice.SelectedIndexChanged += (s, e) =>
            {
                cbResolution.Items.Clear();
                // Each device change replaces the list and selects its first resolution.
                cbResolution.Items.AddRange(Camera.Instance.GetDeviceResolution(cbDevice.Text).ToArray());
                if (cbResolution.Items.Count > 0) cbResolution.SelectedIndex = 0;
            };
            btnPreview.Click += (s, e) =>
            {
                string msg;
                // Disconnecting first releases any running preview before another one opens.
                Camera.Instance.DisconnectDevice(vspPreview);
                // Math.Max turns no selection (-1) into index 0.
                Camera.Instance.ConnectVideoDevice(cbDevice.Text, Math.Max(0, cbResolution.SelectedIndex), vspPreview, out msg);
                lblResult.Text = msg;
            };
            btnSave.Click += (s, e) =>
            {
                Common.setLocalSettingsString("CameraName", cbDevice.Text);
                // The index is saved rather than the text, so it refers to the device's order of
                // resolutions.
                Common.setLocalSettingsString("Resolution", Math.Max(0, cbResolution.SelectedIndex).ToString());
                lblResult.Text = "保存成功";
            };
            // Closing the form stops the preview.
            FormClosing += (s, e) => Camera.Instance.DisconnectDevice(vspPreview);
            Load += (s, e) => LoadDevices();
        }

        private void LoadDevices()
        {
            cbDevice.Items.AddRange(Camera.Instance.GetDeviceNameList().ToArray());
            if (cbDevice.Items.Count == 0)
            {
                lblResult.Text = "未找到摄像头设备";
                return;
            }
            // IndexOf gives -1 when the saved name is no longer listed, and the first device is
            // then chosen.
            int index = cbDevice.Items.IndexOf(Camera.Instance.GetSavedDeviceName);
            cbDevice.SelectedIndex = Math.Max(0, index);
            // Applied only when the saved device was found and the index is in range, so a saved 3
            // with two resolutions keeps index 0.
            if (index >= 0 && Camera.Instance.GetSavedResolutuinIndex < cbResolution.Items.Count)
                cbResolution.SelectedIndex = Camera.Instance.GetSavedResolutuinIndex;
        }
    }
}
