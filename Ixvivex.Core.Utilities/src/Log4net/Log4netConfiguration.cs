using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Ixvivex.Core.Utilities.Log4net
{
	/// <remarks/>
	[SerializableAttribute()]
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlType(AnonymousType=true, Namespace="urn:log4net")]
	[XmlRoot("log4net", Namespace="urn:log4net", IsNullable = false)]
    [Obsolete]
	public class Log4netConfiguration 
	{
		private AppenderConfiguration[] m_Appender;
		private root m_Root;
		private logger[] m_Logger;
		private renderer[] m_Renderer;
		private param[] m_Param;
		private string m_Debug;
		private string m_Update;
		private string m_Threshold;

		/// <remarks/>
		[XmlElement("appender")]
		public AppenderConfiguration[] Appender
		{
			get
			{
				return this.m_Appender;
			}
			set
			{
				this.m_Appender = value;
			}
		}
		
		/// <remarks/>
		[XmlElement("root")]
		public root Root
		{
			get
			{
				return this.m_Root;
			}
			set
			{
				this.m_Root = value;
			}
		}
		
		/// <remarks/>
		[XmlElement("logger")]
		public logger[] Logger 
		{
			get 
			{
				return this.m_Logger;
			}
			set 
			{
				this.m_Logger = value;
			}
		}
		
		/// <remarks/>
		[XmlElement("renderer")]
		public renderer[] Renderer 
		{
			get 
			{
				return this.m_Renderer;
			}
			set 
			{
				this.m_Renderer = value;
			}
		}
		
		/// <remarks/>
		[XmlElement("param")]
		public param[] param 
		{
			get {
				return this.m_Param;
			}
			set {
				this.m_Param = value;
			}
		}
		
		/// <remarks/>
		[XmlAttribute("debug")]
		public string Debug 
		{
			get 
			{
				return this.m_Debug;
			}
			set 
			{
				this.m_Debug = value;
			}
		}
		
		/// <remarks/>
		[XmlAttribute("update")]
		public string Update 
		{
			get 
			{
				return this.m_Update;
			}
			set 
			{
				this.m_Update = value;
			}
		}
		
		/// <remarks/>
		[XmlAttribute("threshold")]
		public string Threshold 
		{
			get 
			{
				return this.m_Threshold;
			}
			set 
			{
				this.m_Threshold = value;
			}
		}
	}

	/// <remarks/>
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlType(AnonymousType=true, Namespace="urn:log4net")]
	[XmlRoot("appender", Namespace="urn:log4net", IsNullable=false)]
	public class AppenderConfiguration {
        private param[] m_Param;
		private appenderref[] m_AppenderRef;
        private filter[] m_Filter;
        private layout layoutField;
        private string nameField;
        private string typeField;

		/// <remarks/>
		[XmlElement("param")]
		public param[] param 
		{
			get 
			{
				return this.m_Param;
			}
			set 
			{
				this.m_Param = value;
			}
		}
		
		/// <remarks/>
		[XmlElement("appender-ref")]
		public appenderref[] appenderref 
		{
			get 
			{
				return this.m_AppenderRef;
			}
			set 
			{
				this.m_AppenderRef = value;
			}
		}
		
		/// <remarks/>
		[XmlElement("filter")]
		public filter[] filter 
		{
			get 
			{
				return this.m_Filter;
			}
			set 
			{
				this.m_Filter = value;
			}
		}
		
		/// <remarks/>
		public layout layout 
		{
			get 
			{
				return this.layoutField;
			}
			set 
			{
				this.layoutField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttribute()]
		public string name 
		{
			get 
			{
				return this.nameField;
			}
			set 
			{
				this.nameField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttribute()]
		public string type 
		{
			get 
			{
				return this.typeField;
			}
			set 
			{
				this.typeField = value;
			}
		}
	}

	/// <remarks/>
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlType(AnonymousType=true, Namespace="urn:log4net")]
	[XmlRoot(Namespace="urn:log4net", IsNullable=false)]
	public class param {
		
		private param[] param1Field;
		
		private string nameField;
		
		private string valueField;
		
		private string typeField;
		
		/// <remarks/>
		[XmlElement("param")]
		public param[] param1 {
			get {
				return this.param1Field;
			}
			set {
				this.param1Field = value;
			}
		}
		
		/// <remarks/>
		[XmlAttribute()]
		public string name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttribute()]
		public string value {
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttribute()]
		public string type {
			get {
				return this.typeField;
			}
			set {
				this.typeField = value;
			}
		}
	}

	/// <remarks/>
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlType(AnonymousType=true, Namespace="urn:log4net")]
	[XmlRoot("appender-ref", Namespace="urn:log4net", IsNullable=false)]
	public class appenderref {
		
		private string refField;
		
		/// <remarks/>
		[XmlAttribute()]
		public string @ref {
			get {
				return this.refField;
			}
			set {
				this.refField = value;
			}
		}
	}

	/// <remarks/>
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlType(AnonymousType=true, Namespace="urn:log4net")]
	[XmlRoot(Namespace="urn:log4net", IsNullable=false)]
	public class filter {
		
		private param[] paramField;
		
		private string typeField;
		
		/// <remarks/>
		[XmlElement("param")]
		public param[] param {
			get {
				return this.paramField;
			}
			set {
				this.paramField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttribute()]
		public string type {
			get {
				return this.typeField;
			}
			set {
				this.typeField = value;
			}
		}
	}

	/// <remarks/>
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlType(AnonymousType=true, Namespace="urn:log4net")]
	[XmlRoot(Namespace="urn:log4net", IsNullable=false)]
	public class layout {
		
		private param[] paramField;
		
		private string typeField;
		
		/// <remarks/>
		[XmlElement("param")]
		public param[] param {
			get {
				return this.paramField;
			}
			set {
				this.paramField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttribute()]
		public string type {
			get {
				return this.typeField;
			}
			set {
				this.typeField = value;
			}
		}
	}

	/// <remarks/>
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlType(AnonymousType=true, Namespace="urn:log4net")]
	[XmlRoot(Namespace="urn:log4net", IsNullable=false)]
	public class root 
	{
		private level levelField;
		private appenderref[] appenderrefField;
		private param[] paramField;

		/// <remarks/>
		public level level
		{
			get {
				return this.levelField;
			}
			set {
				this.levelField = value;
			}
		}
		
		/// <remarks/>
		[XmlElement("appender-ref")]
		public appenderref[] appenderref {
			get {
				return this.appenderrefField;
			}
			set {
				this.appenderrefField = value;
			}
		}
		
		/// <remarks/>
		[XmlElement("param")]
		public param[] param {
			get {
				return this.paramField;
			}
			set {
				this.paramField = value;
			}
		}
	}

	/// <remarks/>
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlType(AnonymousType=true, Namespace="urn:log4net")]
	[XmlRoot(Namespace="urn:log4net", IsNullable=false)]
	public class level 
	{
		
		private string valueField;
		
		/// <remarks/>
		[XmlAttribute()]
		public string value {
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}
	}

	/// <remarks/>
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlType(AnonymousType=true, Namespace="urn:log4net")]
	[XmlRoot(Namespace="urn:log4net", IsNullable=false)]
	public class logger 
	{		
		private level levelField;
		private appenderref[] appenderrefField;
		private param[] paramField;
		private string nameField;
		private string additivityField;

		/// <remarks/>
		public level level {
			get {
				return this.levelField;
			}
			set {
				this.levelField = value;
			}
		}
		
		/// <remarks/>
		[XmlElement("appender-ref")]
		public appenderref[] appenderref {
			get {
				return this.appenderrefField;
			}
			set {
				this.appenderrefField = value;
			}
		}
		
		/// <remarks/>
		[XmlElement("param")]
		public param[] param {
			get {
				return this.paramField;
			}
			set {
				this.paramField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttribute()]
		public string name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttribute()]
		public string additivity {
			get {
				return this.additivityField;
			}
			set {
				this.additivityField = value;
			}
		}
	}

	/// <remarks/>
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlType(AnonymousType=true, Namespace="urn:log4net")]
	[XmlRoot(Namespace="urn:log4net", IsNullable=false)]
	public class renderer 
	{
		
		private string renderingClassField;
		
		private string renderedClassField;
		
		/// <remarks/>
		[XmlAttribute()]
		public string renderingClass {
			get {
				return this.renderingClassField;
			}
			set {
				this.renderingClassField = value;
			}
		}
		
		/// <remarks/>
		[XmlAttribute()]
		public string renderedClass {
			get {
				return this.renderedClassField;
			}
			set {
				this.renderedClassField = value;
			}
		}
	}
}
