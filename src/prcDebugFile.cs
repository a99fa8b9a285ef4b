using System;
using System.Globalization;
using System.IO;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Programs {
	/// <summary>
	/// Appends a trace line, "yyyy-MM-dd HH:mm:ss text", to the program's log file, &lt;pgmname&gt;.log
	/// in the current folder.
	/// </summary>
	public class prcdebugfile : GXProcedure {
		public prcdebugfile( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( string aP0_Pgmname, string aP1_Texto )
		{
			this.AV8Pgmname = aP0_Pgmname;
			this.AV9Texto = aP1_Texto;
			initialize();
			executePrivate();
		}

		void executePrivate( )
		{
			File.AppendAllText( AV8Pgmname + ".log", DateTime.Now.ToString( "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " " + AV9Texto + StringUtil.NewLine());
		}

		private string AV8Pgmname ;
		private string AV9Texto ;
	}
}
