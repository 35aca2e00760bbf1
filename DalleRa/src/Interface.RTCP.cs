using System;
using System.Collections.Generic;

namespace DalleRa {
	public partial class Interface {

		#region RTCP (rotary tool centre point)

		public bool RTCP_Enabled, RTCP_CLimited;
		public RTCPTypes RTCP_Type;
		/// <summary>Axis indexes that SetRTCP found, -1 when absent.</summary>
		public int RTCP_X = -1, RTCP_Y = -1, RTCP_Z = -1, RTCP_A = -1, RTCP_B = -1, RTCP_C = -1;
		/// <summary>Distance from the pivot to the tool tip.</summary>
		public double RTCP_R, RTCP_B_Offset, RTCP_C_Offset;
		double myRTCP_ToolLength, myRTCP_ToolLengthOffset, myRTCP_SurfaceDistance;

		/// <summary>
		/// The tool tip's location from the machine location of a B (tilt) and C (turn) head: the
		/// pivot moves by R·sin B along the C direction and rises by R·(1 - cos B), so B = 0 gives
		/// the machine location back.
		/// </summary>
		public double[] GetRTCP_BCInverted(double[] Location) {
			double[] L = (double[])Location.Clone();
			if (RTCP_X < 0 || RTCP_Y < 0 || RTCP_Z < 0) return L;
			double B = RTCP_B >= 0 ? Location[RTCP_B] * Math.PI / 180 : 0;
			double C = RTCP_C >= 0 ? Location[RTCP_C] * Math.PI / 180 : 0;
			L[RTCP_X] += RTCP_R * Math.Sin(B) * Math.Cos(C);
			L[RTCP_Y] += RTCP_R * Math.Sin(B) * Math.Sin(C);
			L[RTCP_Z] += RTCP_R * (1 - Math.Cos(B));
			return L;
		}

		#endregion

		#region Interrupts (the codes a program block carries) and DXF colours

		/// <summary>Entry 0 is the empty list of a block without codes.</summary>
		public List<InterruptsClass> Interrupts = new List<InterruptsClass>();
		/// <summary>CInt: codes pending for the next entry; LInt: codes still in force.</summary>
		List<IntStruct> CInt = new List<IntStruct>(), LInt = new List<IntStruct>();
		/// <summary>The code names ("m3", "g54", ...) and their links.</summary>
		public Dictionary<string, Link> InterruptCodes = new Dictionary<string, Link>();

		public DXFFeatures[] DXFFeature = new DXFFeatures[10];

		#endregion
	}
}
