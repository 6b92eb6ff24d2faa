/*
 * Declares EventArgs subclasses that carry signal, cursor, graph, capture and tab settings from UI
 * controls to their event handlers. They hold no logic: every property is a public get/set
 * auto-property, so the raiser fills an instance and handlers read it. Reference-type members such
 * as the lists stay null unless assigned.
 */
using System;
using LitGraph;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;


namespace ServoUI.app.views{
	// For SignalListView
	public class SignalInfoChangedEventArgs : EventArgs {
        public bool HighSpeed { get; set; }
		/// <summary>
		/// The lists are independent. Nothing here ties their lengths together, so any index
		/// pairing between checked state, name, color and address rests on the code that fills
		/// them.
		/// </summary>
		public List<bool> lSignalChecked { get; set; }
		public List<string> lSignalName { get; set; }
        public List<Color> lSignalColor { get; set; }
        public List<byte> lHiSpdSignalAddress { get; set; }
	}
	
	// For GraphInfoControl
	public class SignalPositionChangedEventArgs : EventArgs {
		public int ChannelNo { get; set; }
		public bool IsXAxis { get; set; }
		public bool isMoveUp { get; set; }
	}

    // For Data Capture Mode
    public class SignalFeatureChangedEventArgs : EventArgs
    {
        public bool HighSpeed { get; set; }
        public ServoAPI.app.models.DataStructure.HscBaudRate HscBaudRate { get; set; }
        public ServoAPI.app.models.DataStructure.HscUpdateRate HscUpdateRate { get; set; }
        /// <summary>
        /// Int16 limits the interval to -32768 through 32767.
        /// </summary>
        public Int16 HscGetDataInterval { get; set; } 
    }
	
	// For Tab
	public class SignalScaleRangeChangedEventArgs : EventArgs {
	    public double Maximum { get; set; }
	    public double Minimum { get; set; }
	}
	
	// For svGraph and CursorListView
	public class CursorPositionChangedEventArgs : EventArgs {
	    public int CursorNo { get; set; }
	    public List<PointD> point { get; set; } 
	}
	
	// For CursorListView
	public class CursorInfoChangedEventArgs : EventArgs {
	    public int CursorStyle { get; set; }
		public int MoveAction { get; set; }
		public bool SetCurve { get; set; }
		public bool removeCurve { get; set; }
	    public List<bool> CursorList { get; set; }
	}
	
	// For KeypadControl 
	public class CursorMovedEventArgs : EventArgs {
		public double Location { get; set; }
		public int CursorSettle { get; set; }
		public int CursorNo { get; set; }
	}
	
	// For CursorListView
	public class CursorDetailInfoChangedEventArgs : EventArgs {
	    /// <summary>
	    /// The explicit values let an int style be cast straight to this enum, so 2 becomes
	    /// VerticalAndHorizontal. An int outside 0 to 2 still casts but matches no member.
	    /// </summary>
	    public enum CursorStyle
	    {
	        Vertical = 0,
	        Horizontal = 1,
	        VerticalAndHorizontal = 2,
	    }
	    public CursorStyle Style { get; set; }
		public int SignalCount { get; set; }
		public bool IsData1 { get; set; }
		public bool IsVertical { get; set; }
		public bool IsShowDiff { get; set; }
		public List<PointPair> PointList { get; set; } // for the 2nd response坐標點
	}
	
	// For PageManager
	// 偵測父按鈕的訊號變化用
	public class SlidingZoomDataEventArgs : EventArgs {
	    public int ChannelNo { get; set; }
		public System.String ChannelName { get; set; }
	    /// <summary>
	    /// The global:: prefix resolves LitGraph from the root namespace, so a nested LitGraph name
	    /// under ServoUI cannot shadow the graph library's type.
	    /// </summary>
	    public global::LitGraph.CurveList Curves { get; set; }
		public List<double> dx { get; set; }
		public List<double[]> dy { get; set; }
		public List<bool> CursorCheckedList { get; set; }
	}
	
	// For svGraph and CursorListView
	public class CursorColorChangedEventArgs : EventArgs {
	    public Color CursorColor { get; set; }
	}
	
	public class TabpageClickEventArgs : EventArgs {
        public int PageNo { get; set; }
        public Scope.ScopeSetupControl.TabPageType PageType { get; set; }
    }
}
