/*
 * Registers the tool changer's commands, and when the Initialize flag arrives it loads all tool
 * changer settings from the "ToolChanger" registry key. Those settings are the changer type and
 * the axes it moves, the delays, the location and height of each tool, the displacement, the
 * height sensor position and the starting tool. The "...Pin" handlers OR configured ports into
 * masks that the other handlers and the home option later use to drive outputs. Initialization
 * then builds sub M-codes bound to command links by name, so those names must already be
 * registered by InitToolChanger. The home and init handlers are subscribed only when the "Enabled"
 * value is set. Around homing, ToolChanger_HomeOption switches tool pins and the spindle off, then
 * restores the current tool's pin and its Z shift.
 */
using System;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using JalreRio;
using DalleRa;

namespace GalneVia
{
	public partial class	Controller
	{
		/// <summary>
		/// Binds command names to handlers. Several names share one handler, so they act as
		/// aliases, and the prefixed sensor pins do not map uniformly: HSD-S1, CC-S1 and TEKNO-S2
		/// go to the tool sensor handler, while HSD-S2, CC-S2 and TEKNO-S1 go to the holder sensor
		/// handler.
		/// </summary>
		private void											InitToolChanger()
		{

			// Both names reach T_ToolNo, so selecting a tool and setting its number go through the
			// same code.
			RadTI.AddCommand("T-ToolNo", new DalleRa.Interface.Method(T_ToolNo), DalleRa.Interface.CommandType.Button | DalleRa.Interface.CommandType.Parameter, DalleRa.Interface.CommandLife.Permanent);
			RadTI.AddCommand("T-SelectTool", new DalleRa.Interface.Method(T_ToolNo), DalleRa.Interface.CommandType.Button | DalleRa.Interface.CommandType.Parameter, DalleRa.Interface.CommandLife.Permanent);
			RadTI.AddCommand("T-SetTool", new DalleRa.Interface.Method(T_SetTool), DalleRa.Interface.CommandType.Parameter);
			RadTI.AddCommand("T-Tool", new DalleRa.Interface.Method(T_ChangeTool));
			RadTI.AddCommand("T-Spindle", new DalleRa.Interface.Method(T_Spindle));
			RadTI.AddCommand("T-SpindleFinished", new DalleRa.Interface.Method(T_SpindleFinished), default(DalleRa.Interface.CommandType), DalleRa.Interface.CommandLife.Permanent);	// spindle code
			RadTI.AddCommand("T-SpindleStoped", new DalleRa.Interface.Method(T_SpindleStoped), default(DalleRa.Interface.CommandType), DalleRa.Interface.CommandLife.Permanent);	// spindle code
			RadTI.AddCommand("T-ToolCleanerPin", new DalleRa.Interface.Method(T_ToolCleanerPin), DalleRa.Interface.CommandType.OutPort);
			RadTI.AddCommand("T-ToolCleaner", new DalleRa.Interface.Method(T_ToolCleaner));
			RadTI.AddCommand("T-ToolLockPin", new DalleRa.Interface.Method(T_ToolLockPin), DalleRa.Interface.CommandType.OutPort);
			RadTI.AddCommand("T-ToolHolderPin", new DalleRa.Interface.Method(T_ToolHolderPin), DalleRa.Interface.CommandType.OutPort);
			RadTI.AddCommand("T-ToolHolder", new DalleRa.Interface.Method(T_ToolHolder), DalleRa.Interface.CommandType.Button, DalleRa.Interface.CommandLife.Permanent);
			RadTI.AddCommand("T-ToolHolderI", new DalleRa.Interface.Method(T_ToolHolderI));
			RadTI.AddCommand("T-NormalToolChangingPin", new DalleRa.Interface.Method(T_NormalToolChangingPin), DalleRa.Interface.CommandType.OutPort);
			RadTI.AddCommand("T-NormalToolChanging", new DalleRa.Interface.Method(T_NormalToolChanging));
			RadTI.AddCommand("T-ToolHolderSensorPin", new DalleRa.Interface.Method(T_ToolHolderSensorPin), DalleRa.Interface.CommandType.InPort);
			RadTI.AddCommand("T-HSD-S2Pin", new DalleRa.Interface.Method(T_ToolHolderSensorPin), DalleRa.Interface.CommandType.InPort);
			RadTI.AddCommand("T-CC-S2Pin", new DalleRa.Interface.Method(T_ToolHolderSensorPin), DalleRa.Interface.CommandType.InPort);
			RadTI.AddCommand("T-TEKNO-S1Pin", new DalleRa.Interface.Method(T_ToolHolderSensorPin), DalleRa.Interface.CommandType.InPort);
			RadTI.AddCommand("T-ToolSensorPin", new DalleRa.Interface.Method(T_ToolSensorPin), DalleRa.Interface.CommandType.InPort);			// input monitoring tool has been hopped into position
			RadTI.AddCommand("T-SpindleSensorPin", new DalleRa.Interface.Method(T_ToolSensorPin));			// incase of misnaming
			RadTI.AddCommand("T-HSD-S1Pin", new DalleRa.Interface.Method(T_ToolSensorPin), DalleRa.Interface.CommandType.InPort);
			RadTI.AddCommand("T-CC-S1Pin", new DalleRa.Interface.Method(T_ToolSensorPin), DalleRa.Interface.CommandType.InPort);
			RadTI.AddCommand("T-TEKNO-S2Pin", new DalleRa.Interface.Method(T_ToolSensorPin), DalleRa.Interface.CommandType.InPort);

			RadTI.AddCommand("T-SpindleHomePin", new DalleRa.Interface.Method(T_SpindleHomePin), DalleRa.Interface.CommandType.InPort);			// input monitoring spindle returned to home position
			RadTI.AddCommand("T-SpindleHome", new DalleRa.Interface.Method(T_SpindleHome));

			RadTI.AddCommand("T-ToolChanged", new DalleRa.Interface.Method(T_ToolChanged));
			RadTI.AddCommand("T-ToolPin", new DalleRa.Interface.Method(T_ToolPin), DalleRa.Interface.CommandType.OutPort);
			RadTI.AddCommand("T-InverterStopPin", new DalleRa.Interface.Method(T_InverterStopPin), DalleRa.Interface.CommandType.InPort);
			RadTI.AddCommand("T-SpindleRotationSensorPin", new DalleRa.Interface.Method(T_SpindleRotationSensorPin), DalleRa.Interface.CommandType.InPort);
			RadTI.AddCommand("T-HSD-S3Pin", new DalleRa.Interface.Method(T_SpindleRotationSensorPin), DalleRa.Interface.CommandType.InPort);
			RadTI.AddCommand("T-CC-S3Pin", new DalleRa.Interface.Method(T_SpindleRotationSensorPin), DalleRa.Interface.CommandType.InPort);
			RadTI.AddCommand("T-TEKNO-S3Pin", new DalleRa.Interface.Method(T_SpindleRotationSensorPin), DalleRa.Interface.CommandType.InPort);

			RadTI.AddCommand("T-JackPin", new DalleRa.Interface.Method(T_JackPin), DalleRa.Interface.CommandType.OutPort);
			RadTI.AddCommand("T-Jack", new DalleRa.Interface.Method(T_Jack));
			RadTI.AddCommand("T-JackSensorPin", new DalleRa.Interface.Method(T_JackSensorPin), DalleRa.Interface.CommandType.InPort);

			RadTI.AddCommand("T-Jack2Pin", new DalleRa.Interface.Method(T_Jack2Pin), DalleRa.Interface.CommandType.OutPort);
			RadTI.AddCommand("T-Jack2", new DalleRa.Interface.Method(T_Jack2));
			RadTI.AddCommand("T-Jack2SensorPin", new DalleRa.Interface.Method(T_Jack2SensorPin), DalleRa.Interface.CommandType.InPort);
			RadTI.AddCommand("T-Jack3Pin", new DalleRa.Interface.Method(T_Jack3Pin), DalleRa.Interface.CommandType.OutPort);
			RadTI.AddCommand("T-Jack3", new DalleRa.Interface.Method(T_Jack3));
			RadTI.AddCommand("T-Jack3SensorPin", new DalleRa.Interface.Method(T_Jack3SensorPin), DalleRa.Interface.CommandType.InPort);


			RadTI.AddCommand("T-SpindleCover", new DalleRa.Interface.Method(T_SpindleCover));
			RadTI.AddCommand("T-SetToolHeight", new DalleRa.Interface.Method(T_SetToolHeight), DalleRa.Interface.CommandType.Button);		 // touches sensor from high above to determine tool height	
			RadTI.AddCommand("T-ToolHeightSensorPin", new DalleRa.Interface.Method(T_ToolHeightSensorPin), DalleRa.Interface.CommandType.InPort);
			RadTI.AddCommand("T-ToolChanging", new DalleRa.Interface.Method(T_ToolChanging));	// command for sending tool changing signal
			RadTI.AddCommand("T-ToolChangingPin", new DalleRa.Interface.Method(T_ToolChangingPin), DalleRa.Interface.CommandType.OutPort);
			RadTI.AddCommand("T-ExtraPermition", new DalleRa.Interface.Method(T_ExtraPermition));	// command for sending Extra signal
			RadTI.AddCommand("T-ExtraPermitionPin", new DalleRa.Interface.Method(T_ExtraPermitionPin), DalleRa.Interface.CommandType.InPort);
			RadTI.AddCommand("T-PutPermissionPin", new DalleRa.Interface.Method(T_PutPermissionPin), DalleRa.Interface.CommandType.InPort);

			// Glass engraving machines get a fade number input and a diameter parameter in place
			// of the tool height parameter; TInitialize likewise reads "Diameter" instead of
			// "Height" for these machines.
			if (Types.Contains("glassengraving"))
			{
				RadTI.AddCommand("T-FadeNumber", new DalleRa.Interface.Method(T_FadeNumber), DalleRa.Interface.CommandType.InPort);
				RadTI.AddCommand("T-ToolDiameter", new DalleRa.Interface.Method(T_ToolDiameter), DalleRa.Interface.CommandType.Parameter);
			}
			else
			{
				RadTI.AddCommand("T-ToolHeight", new DalleRa.Interface.Method(T_ToolHeight), DalleRa.Interface.CommandType.Parameter);
			}

			// Registering with CommandType.Initialize is what delivers the Initialize flag to
			// TInitialize, so everything it loads depends on this line.
			RadTI.AddCommand("T-Initialize", new DalleRa.Interface.Method(TInitialize), DalleRa.Interface.CommandType.Initialize);
		}

		/// <summary>
		/// Acts only on the Initialize flag and ignores any other flag.
		/// </summary>
		private void										TInitialize(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			int	Index, n;
			string	str;
			RegistryKey Tool;
			RegistryKey SensorReg;

			switch (Flag)
			{
				case DalleRa.Interface.Flag.Initialize:
					_ToolChanged = DalleRa.Interface.MSG("Tool Changed");
					_ToolChanging = DalleRa.Interface.MSG("Tool Changing");
					_HeadChanged = DalleRa.Interface.MSG("Head Changed");
					TCReg = RadTI.Machine.CreateSubKey("ToolChanger");
					DalleRa.Registry.GetStr(TCReg, "%", "Lock", true);
					ToolsInCourse = DalleRa.Registry.GetBool(TCReg, "ToolsInCourse", false);

					// Toolchanger type
					str = DalleRa.Registry.GetStr(TCReg, "Type", "XYZ", true, String.Join(",", Enum.GetNames(typeof(ToolChangerType)))).ToUpper();
					// "XYZ_HEAD" and "HEAD" are treated as plain XYZ. "XYZ_YZ" also becomes XYZ
					// but sets MyT_Mixed, which makes each tool read "Fixed" (stored inverted as
					// Float) instead of "Head".
					if (str == "XYZ_HEAD" || str == "HEAD")
					{
						str = "XYZ";
					}
					if (str == "XYZ_YZ")
					{
						str = "XYZ";
						MyT_Mixed = true;
					}

					// When the name does not parse, the text is read as a number, so "3" gives
					// (ToolChangerType)3. If that also fails, val stays 0 and the enum's zero
					// value is used.
					if (!Enum.TryParse(str, true, out myT_Type))
					{
						int	val;

						Int32.TryParse(str, out val);
						myT_Type = (ToolChangerType)val;
					}

					// Axes of Movement based on the above type
					switch (myT_Type)
					{
						// The order of this array fixes the index order of every tool's Location,
						// of the displacement array and of the ToolTP axes. The axis names also
						// become the registry value names read per tool. A type not listed here
						// leaves myRTAxes unchanged.
						case ToolChangerType.XZ:
							myRTAxes = new Axis[] { DalleRa.Interface.GetAxisByName("X"), DalleRa.Interface.GetAxisByName("Z") };
							break;
						case ToolChangerType.YZ:
							myRTAxes = new Axis[] { DalleRa.Interface.GetAxisByName("Y"), DalleRa.Interface.GetAxisByName("Z") };
							break;
						case ToolChangerType.CZ:
							myRTAxes = new Axis[] { DalleRa.Interface.GetAxisByName("C"), DalleRa.Interface.GetAxisByName("Z") };
							break;
						case ToolChangerType.XYZ:
						case ToolChangerType.XYZ_All:
							myRTAxes = new Axis[] { DalleRa.Interface.GetAxisByName("X"), DalleRa.Interface.GetAxisByName("Y"), DalleRa.Interface.GetAxisByName("Z") };
							break;
						case ToolChangerType.XCZ:
							myRTAxes = new Axis[] { DalleRa.Interface.GetAxisByName("X"), DalleRa.Interface.GetAxisByName("C"), DalleRa.Interface.GetAxisByName("Z") };
							break;
						case ToolChangerType.YCZ:
							myRTAxes = new Axis[] { DalleRa.Interface.GetAxisByName("Y"), DalleRa.Interface.GetAxisByName("C"), DalleRa.Interface.GetAxisByName("Z") };
							break;
						case ToolChangerType.XYZC:
							myRTAxes = new Axis[] { DalleRa.Interface.GetAxisByName("X"), DalleRa.Interface.GetAxisByName("Y"), DalleRa.Interface.GetAxisByName("Z"), DalleRa.Interface.GetAxisByName("C") };
							break;
					}

					// Main toolchanger parameters
					T_Toolchanger_Enabled = false;
					myT_Velocity = DalleRa.Registry.GetFloat(TCReg, "Velocity", 10);
					if (myTAZ >= 0)
					{
						myT_ClampDepth = DalleRa.Registry.GetDbl(TCReg, "ClampDepth", 0);
					}

					myT_SpindleOffDelay = DalleRa.Registry.GetInt(TCReg, "SpindleOffDelay", 0);
					// A stored SpindleOffDelay of 0 makes the code fall back to the "SpindleDelay"
					// string value. An empty string uses mySpindleOnDelay, otherwise the string is
					// parsed, so "750" gives 750. The result is written back, so later starts read
					// it directly.
					if (myT_SpindleOffDelay == 0)
					{
						str = DalleRa.Registry.GetStr(TCReg, "SpindleDelay", "", false);
						if (str.Length == 0)
						{
							myT_SpindleOffDelay = mySpindleOnDelay;
						}
						else
						{
							Int32.TryParse(str, out myT_SpindleOffDelay);
						}
						DalleRa.Registry.SetInt(TCReg, "SpindleOffDelay", myT_SpindleOffDelay);
					}
					// Clamps to at least 1 ms and copies the value into myT_SpindleDelayValue. For
					// example, a stored 0 that falls back to an empty string and a zero spindle-on
					// delay ends up as 1.
					myT_SpindleOffDelay = myT_SpindleDelayValue = Math.Max(1, myT_SpindleOffDelay);	// spindle off delay
					myT_JackDelay = DalleRa.Registry.GetInt(TCReg, "JackDelay", 1000);
					myT_Jack2Delay = DalleRa.Registry.GetInt(TCReg, "Jack2Delay", 1000);
					myT_Jack3Delay = DalleRa.Registry.GetInt(TCReg, "Jack3Delay", 1000);
					myT_RotatingSensorPeriod = DalleRa.Registry.GetInt(TCReg, "RotationSensorPeriod", 500);
					myT_HolderDelay = DalleRa.Registry.GetInt(TCReg, "ToolHolderDelay", 250);

					// Setup the Toolchanger ToolPath
					ToolTP = new ToolPath(RadPC, myRTAxes.Length);
					ToolTP.Axes = myRTAxes;

					// Find the extra dimension (for non orthogonal tools
					str = "";
					foreach (Axis JalreRioAxis in myRTAxes)
					{
						if (JalreRioAxis != null)
						{
							str += JalreRioAxis.Name;
						}
					}
					foreach (Axis LathePath in RadPC.MainPath.Axes)
					{
						if (!str.Contains(LathePath.Name))
						{
							myT_ExtraAxis = LathePath;
							myT_ExtraAxisPIndex = DalleRa.Interface.GetPAxisIndex(LathePath.Name);
							break;
						}
					}

					// The myTA* values are indices among the machine's axes, while the myTP*
					// values are indices within ToolTP.
					myTAX = DalleRa.Interface.GetAxisIndex("X");
					myTAY = DalleRa.Interface.GetAxisIndex("Y");
					myTAZ = DalleRa.Interface.GetAxisIndex("Z");
					myTAC = DalleRa.Interface.GetAxisIndex("C");
					myTPX = DalleRa.Interface.GetPAxisIndex(ToolTP, "X");
					myTPY = DalleRa.Interface.GetPAxisIndex(ToolTP, "Y");
					myTPZ = DalleRa.Interface.GetPAxisIndex(ToolTP, "Z");
					myTPC = DalleRa.Interface.GetPAxisIndex(ToolTP, "C");

					// Supports two layouts: tools under a "Tools" subkey, numbered 1 to 32, or
					// tool subkeys placed directly under the ToolChanger key.
					if (TCReg.GetSubKeyNames().Contains("Tools", StringComparer.OrdinalIgnoreCase))
					{
						bool GlassEngravingMachine = Types.Contains("glassengraving");
						RegistryKey ToolsKey = TCReg.CreateSubKey("Tools");
						TCTRReg = ToolsKey;
						for (n = 1; n <= 32; ++n)
						{
							// The "Tool00" format pads the number to two digits, so n = 5 opens or
							// creates "Tool05". TCRegT keeps each key for later access by tool
							// number.
							TCRegT[n] = Tool = ToolsKey.CreateSubKey(n.ToString("Tool00"));
							if (DalleRa.Registry.GetBool(Tool, "Enabled", false))
							{
								ToolStruct ToolTMP1 = new ToolStruct();
								ToolTMP1.Location = new double[myRTAxes.Length];
								ToolTMP1.FadeCoefficient =DalleRa.Registry.GetDbl(Tool, "FadeCoefficient", 0);
								if (GlassEngravingMachine)
								{
									// The radius is used as the height, with a floor of 10: a
									// diameter of 100 gives 50, and a diameter of 12 gives 10.
									ToolTMP1.ToolHeight = Math.Max(DalleRa.Registry.GetDbl(Tool, "Diameter", 100.0) / 2.0, 10.0);
								}
								else
								{
									ToolTMP1.ToolHeight = DalleRa.Registry.GetDbl(Tool, "Height", 0);
								}
								for (Index = 0; Index < myRTAxes.Length; ++Index)
								{
									ToolTMP1.Location[Index] =DalleRa.Registry.GetDbl(Tool, myRTAxes[Index].Name, 0);
								}
								if (!GlassEngravingMachine)
								{
									if (MyT_Mixed)
									{
										ToolTMP1.Float = !DalleRa.Registry.GetBool(Tool, "Fixed", true);
									}
									else
									{
										ToolTMP1.Head = DalleRa.Registry.GetBool(Tool, "Head", false);
									}
								}
								if (MAEnabled)
								{
									// Only read when MAEnabled is set. Any value outside 0 to 4
									// falls back to 0, because it later selects the second index
									// of MA.
									ToolTMP1.ZIndex = DalleRa.Registry.GetInt(Tool, "ZIndex", 0);
									if (ToolTMP1.ZIndex < 0 || ToolTMP1.ZIndex > 4)
									{
										ToolTMP1.ZIndex = 0;
									}
								}
								// The extra axis position is kept only for head tools, and only
								// when an extra axis was found above.
								if (ToolTMP1.Head && myT_ExtraAxis != null)
								{
									ToolTMP1.ExtAxis = DalleRa.Registry.GetDbl(Tool, myT_ExtraAxis.Name, 0);
								}
								// myTools is indexed by tool number. Slot 0 is set up separately
								// below and means "no tool".
								myTools[n] = ToolTMP1;
							}
							else
							{
								// For a disabled tool the same values are read, but the results
								// are discarded and no ToolStruct is stored.
								DalleRa.Registry.GetDbl(Tool, "Height", 0);
								for (Index = 0; Index < myRTAxes.Length; ++Index)
								{
									DalleRa.Registry.GetDbl(Tool, myRTAxes[Index].Name, 0);
								}
								DalleRa.Registry.GetBool(Tool, MyT_Mixed ? "Fixed" : "Head", false);
								if (MAEnabled)
								{
									DalleRa.Registry.GetInt(Tool, "ZIndex", 0);
								}
							}
						}
					}
					else
					{
						RegistryKey ToolsKeyInt;
						// In this layout TCTRReg points at the ToolChanger key itself, so
						// ToolReference is read from there.
						TCTRReg = TCReg;

						// Makes sure Tool01 to Tool16 exist before the scan.
						for (int TN = 1; TN <= 16; TN++)
						{
							TCReg.CreateSubKey(TN.ToString("Tool00"));
						}
						// Scans every subkey whose name GetKeyArg splits into the key "tool" and
						// an index, and loads the enabled ones. If none is enabled, it writes
						// Enabled = "True" into Tool01 to Tool08 and scans again.
						while (true)
						{
							bool ToolFound = false;
							foreach (string RegKey2 in TCReg.GetSubKeyNames())
							{
								DalleRa.Interface.KeyIndex TKI = RadTI.GetKeyArg(RegKey2);
								if (TKI.Key == "tool")
								{
									// The parsed index is used directly as the slot in TCRegT and
									// myTools.
									TCRegT[TKI.Index] = Tool = TCReg.CreateSubKey(RegKey2);
									if (DalleRa.Registry.GetBool(Tool, "Enabled", false))
									{
										ToolFound = true;

										ToolStruct ToolTMP2 = new ToolStruct();
										ToolTMP2.Location = new double[myRTAxes.Length];
										ToolTMP2.ToolHeight = DalleRa.Registry.GetDbl(Tool, "Height", 0);
										for (Index = 0; Index < myRTAxes.Length; ++Index)
										{
											ToolTMP2.Location[Index] = DalleRa.Registry.GetDbl(Tool, myRTAxes[Index].Name, 0);
										}
										if (MyT_Mixed)
										{
											ToolTMP2.Float = !DalleRa.Registry.GetBool(Tool, "Fixed", true);
										}
										else
										{
											ToolTMP2.Head = DalleRa.Registry.GetBool(Tool, "Head", false);
										}
										if (MAEnabled)
										{
											ToolTMP2.ZIndex = DalleRa.Registry.GetInt(Tool, "ZIndex", 0);
											if (ToolTMP2.ZIndex < 0 || ToolTMP2.ZIndex > 4)
											{
												ToolTMP2.ZIndex = 0;
											}
										}
										if (ToolTMP2.Head && myT_ExtraAxis != null)
										{
											ToolTMP2.ExtAxis = DalleRa.Registry.GetDbl(Tool, myT_ExtraAxis.Name, 0);
										}
										myTools[TKI.Index] = ToolTMP2;
									}
									else
									{
										DalleRa.Registry.GetDbl(Tool, "Height", 0);
										for (Index = 0; Index < myRTAxes.Length; ++Index)
										{
											DalleRa.Registry.GetDbl(Tool, myRTAxes[Index].Name, 0);
										}
										DalleRa.Registry.GetBool(Tool, MyT_Mixed ? "Fixed" : "Head", false);
										if (MAEnabled)
										{
											DalleRa.Registry.GetInt(Tool, "ZIndex", 0);
										}
									}
								}
							}
							if (ToolFound)
							{
								break;
							}
							for (n = 1; n <= 8; ++n)
							{
								ToolsKeyInt = TCReg.CreateSubKey(n.ToString("Tool00"));
								ToolsKeyInt.SetValue("Enabled", "True");
							}
						}
					}

					// Toolchanger machine displacement position from machine zero
					myToolChangerDisplace = new double[myRTAxes.Length];
					RegistryKey DisplaceReg = TCReg.CreateSubKey("Displacement");
					for (Index = 0; Index < myRTAxes.Length; ++Index)
					{
						myToolChangerDisplace[Index] = DalleRa.Registry.GetDbl(DisplaceReg, myRTAxes[Index].Name, 0);
					}

					// Tool Height Sensor
					SensorReg = TCReg.CreateSubKey("ToolHeightSensor");
					// The sensor position is stored for every main-path axis, not only for the
					// changer axes.
					for (Index = 0; Index < RadPC.MainPath.AxisCount; Index++)
					{
						myT_SetToolHeightLocation[Index] = DalleRa.Registry.GetDbl(SensorReg, RadPC.MainPath.Axes[Index].Name, 0);
					}
					myT_SettingToolHeightVelocity = DalleRa.Registry.GetFloat(SensorReg, "Velocity", 5);
					// TCTRReg is the "Tools" key or the ToolChanger key, depending on which layout
					// was found above.
					myT_ToolRef = DalleRa.Registry.GetDbl(TCTRReg, "ToolReference", 0);
					// Slot 0 is marked Head, so the check below rejects it as a starting tool and
					// resets it to 0 ("no tool").
					myTools[0].Location = new double[myRTAxes.Length];
					myTools[0].Head = true;

					// The home speed is read only when a spindle home pin has been configured.
					if (myT_SpindleHomePin != 0)
					{
						myT_SpindleHomeSpeed = DalleRa.Registry.GetInt(TCReg, "SpindleHomeSpeed", 30);
					}

					// A positive DefaultTool overrides the stored CurrentTool. With DefaultTool ""
					// the parse gives 0 and CurrentTool is used; with DefaultTool "3", tool 3 is
					// used.
					int.TryParse(DalleRa.Registry.GetStr(TCReg, "DefaultTool", "", false), out myT_DefaultToolNo);

					myT_NewToolNo = ((myT_DefaultToolNo <= 0) ? DalleRa.Registry.GetInt(TCReg, "CurrentTool", 0) : myT_DefaultToolNo);
					// Numbers out of range, or numbers that point at a head tool, fall back to 0
					// and start with no tool.
					if ((myT_NewToolNo < 1) || (myT_NewToolNo >= myTools.Length) || myTools[myT_NewToolNo].Head)
					{
						myT_NewToolNo = 0;
					}
					// Last, current and new tool all start equal, so no change is pending.
					myT_LastTool = (myT_ToolNo = myT_NewToolNo);

					// Update Mcodes.
					MC_T_NormalToolChangingOff = RadTI.AddSubMCode(RadTI.GetLink("T-NormalToolChanging,0"));
					MC_T_NormalToolChangingOn = RadTI.AddSubMCode(RadTI.GetLink("T-NormalToolChanging,1"));
					MC_T_ToolHolderOn = RadTI.AddSubMCode(RadTI.GetLink("T-ToolHolder,1"));
					MC_T_ToolHolderOff = RadTI.AddSubMCode(RadTI.GetLink("T-ToolHolder,0"));
					MC_T_ToolSpindleOn = RadTI.AddSubMCode(RadTI.GetLink("T-Spindle,1"));
					MC_T_ToolSpindleOff = RadTI.AddSubMCode(RadTI.GetLink("T-Spindle,0"));
					MC_T_ToolSpindleFinished = RadTI.AddSubMCode(RadTI.GetLink("T-SpindleFinished"));
					MC_T_ToolSpindleSoped = RadTI.AddSubMCode(RadTI.GetLink("T-SpindleStoped"));
					MC_T_ToolCleanerOn = RadTI.AddSubMCode(RadTI.GetLink("T-ToolCleaner,1"));
					MC_T_ToolCleanerOff = RadTI.AddSubMCode(RadTI.GetLink("T-ToolCleaner,0"));
					MC_T_ToolHolderOnI = RadTI.AddSubMCode(RadTI.GetLink("T-ToolHolderI,1"));
					MC_T_ToolHolderOffI = RadTI.AddSubMCode(RadTI.GetLink("T-ToolHolderI,0"));
					MC_T_ToolGet = RadTI.AddSubMCode(RadTI.GetLink("T-ToolChanged,1"));
					MC_T_ToolPut = RadTI.AddSubMCode(RadTI.GetLink("T-ToolChanged,0"));
					MC_T_SpindleHome = RadTI.AddSubMCode(RadTI.GetLink("T-SpindleHome"));
					MC_T_ToolChangingStart = RadTI.AddSubMCode(RadTI.GetLink("T-ToolChanging,1"));
					MC_T_ToolChangingEnd = RadTI.AddSubMCode(RadTI.GetLink("T-ToolChanging,0"));
					MC_T_JackOn = RadTI.AddSubMCode(RadTI.GetLink("T-Jack,1"));
					MC_T_JackOff = RadTI.AddSubMCode(RadTI.GetLink("T-Jack,0"));
					MC_T_Jack2On = RadTI.AddSubMCode(RadTI.GetLink("T-Jack2,1"));
					MC_T_Jack2Off = RadTI.AddSubMCode(RadTI.GetLink("T-Jack2,0"));
					MC_T_Jack3On = RadTI.AddSubMCode(RadTI.GetLink("T-Jack3,1"));
					MC_T_Jack3Off = RadTI.AddSubMCode(RadTI.GetLink("T-Jack3,0"));
					MC_T_SpindleCoverUp = RadTI.AddSubMCode(RadTI.GetLink("T-SpindleCover"));
					MC_T_ExtraPermition = RadTI.AddSubMCode(RadTI.GetLink("T-ExtraPermition"));

					// Event Handlers
					// do not enable unless toolchanger initialized.
					T_Toolchanger_Enabled = DalleRa.Registry.GetBool(TCReg, "Enabled", false);
					// The "Enabled" value is read last, and the init-tools and home handlers are
					// attached only when it is true.
					if (T_Toolchanger_Enabled)
					{
						InitTools += ToolChanger_InitTools;
						HomeOption += ToolChanger_HomeOption;
					}
					break;
			}
		}

		/// <summary>
		/// With Done false it clears the tool pins, the switching pins and the tool-changing pins,
		/// and stops the spindle. With Done true it re-energizes the current tool's pin and
		/// switching pin and applies its height offset. It always returns true.
		/// </summary>
		private bool									ToolChanger_HomeOption(bool Done)
		{
			// Turn off switching pins used during Tool Changer Operations
			if (Done)
			{
				// SetOutPort is called as (bits to clear, bits to set). Tool 0 means no tool, so
				// there is nothing to restore.
				if (myT_ToolNo > 0)
				{
					// Turn on the current tool's pin
					RadPC.SetOutPort(0, myToolPin[myT_ToolNo]);

					// Turn on the tool's switching pin
					if (MAEnabled && MA[myTAZ, myTools[myT_ToolNo].ZIndex] != null)
					{
						RadPC.SetOutPort(0, MA[myTAZ, myTools[myT_ToolNo].ZIndex].SwitchPin);
					}
					// Shifts Z by the negative tool height, so a tool 25 high gives a shift of
					// -25.
					ShiftLocation(myTAZ, -myTools[myT_ToolNo].ToolHeight);
				}
			}
			else
			{
				// For a head tool the tool-changing pins are also added to the set of bits to
				// clear.
				JalreRio.Driver.IOPin Pins = myT_ToolNo > 0 && myTools[myT_ToolNo].Head ? myT_ToolChangingPin | myNormalToolChangingPin : 0;

				// Turn off all Tool Pins
				for (int i = 0; i < myToolPin.Length; ++i)
				{
					Pins |= myToolPin[i];
					if (MAEnabled && MA[myTAZ, myTools[myT_ToolNo].ZIndex] != null)
					{
						Pins |= MA[myTAZ, myTools[myT_ToolNo].ZIndex].SwitchPin;
					}
				}
				// Every collected bit is cleared in one call.
				RadPC.SetOutPort(Pins, 0);

				if (mySpindle != null)
				{
					// Turn off Spindle.
					RadTI.InvokeCommand(mySpindle, false, 0);
				}
			}

			return true;
		}

		/// <summary>
		/// Ports are ORed in, so several configured lines all accumulate into one mask.
		/// </summary>
		private void									T_ToolCleanerPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			switch (Flag)
			{
				case DalleRa.Interface.Flag.Set:
					myToolCleanerPin |= Link.Port;
					break;
			}
		}
		/// <summary>
		/// Down with a positive Arg sets the cleaner pin, while Arg 0 or less clears it. Timer runs
		/// the tool change path forward.
		/// </summary>
		private void									T_ToolCleaner(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			switch (Flag)
			{
				case DalleRa.Interface.Flag.Enabled:
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Down:
					if (Link.Arg > 0)
					{
						RadPC.SetOutPort(0, myToolCleanerPin);
						return;
					}
					RadPC.SetOutPort(myToolCleanerPin, 0);
					break;
				case DalleRa.Interface.Flag.Timer:		// Run toolchanger
					RadPC.Run(ToolTP, JalreRio.Driver.PathDirections.Forward);
					break;
			}
		}

		private void									T_ToolHolderPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			switch (Flag)
			{
				case DalleRa.Interface.Flag.Set:
					myToolHolderPin |= Link.Port;
					break;
			}
		}
		private void									T_ToolLockPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			switch (Flag)
			{
				case DalleRa.Interface.Flag.Set:
					myToolLockPin |= Link.Port;
					break;
			}
		}

		/// <summary>
		/// Arg 0 stores the port as pin 0, and any other Arg stores it as pin 1. The port is
		/// assigned rather than ORed, so a later setting replaces an earlier one.
		/// </summary>
		private void									D_ReamerPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			switch (Flag)
			{

				case DalleRa.Interface.Flag.Set:
					if (Link.Arg == 0)
					{
						myD_ReamerPin0 = Link.Port;
					}
					else
					{
						myD_ReamerPin1 = Link.Port;
					}
					break;
			}
		}

		// Enable the toolpath to be bookmarked to facilityate the overriding of the toolchanging parameters.
		private void Bookmark(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			switch (Flag)
			{
				case DalleRa.Interface.Flag.Enabled:
					// The command stays disabled while the active path is in the Middle status.
					if (RadPC.ActivePath.Status == ToolPath.Statuses.Middle)
					{
						return;
					}
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Down:
					// Arg 0 clears the bookmark. Any other Arg records the current location of
					// main axes 0 and 1 and leaves the rest at 0, which requires at least two main
					// axes.
					if (Link.Arg == 0)
					{
						BookmarkLocation = null;
						BookmarkLength = 0;
					}
					else
					{
						BookmarkLocation = new double[RadPC.MainPath.AxisCount];
						BookmarkLocation[0] = RadPC.MainPath.Axes[0].Location;
						BookmarkLocation[1] = RadPC.MainPath.Axes[1].Location;
						BookmarkLength = 0;
					}
					break;
			}
		}
	}
}
