using System;
using System.Collections;
using System.Xml;
using System.Threading;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using Utilities;

namespace GenericSerialPort
{
	#region Declarations

	/// <summary>
	/// Delegate for return byte recieved from serial port
	/// </summary>
	public delegate void SerialByteDelegate (byte gotByte);

	/// <summary>
	/// Delegate for return line recieved from serial port
	/// </summary>
	public delegate void SerialLineDelegate (RxSerialLine line);

	/// <summary>
	/// Delegate to determine if the incoming line should trigger or not
	/// </summary>
	public delegate bool CallOnLineDelegate(RxSerialLine shouldTrigger,SerialPortBase senderPort);

	/// <summary>
	/// Delegate to function to run when a given criteria is met
	/// </summary>
	public delegate void EventTriggerDelegate(RxSerialLine triggeredOn,SerialPortBase senderPort);

	/// <summary>
	/// A class represending when a serialport is not avialable
	/// </summary>
	public class SerialPortUnavialableException : Exception
	{
		string msg; //hole the string

		/// <summary>
		/// Overiding the message printing function
		/// </summary>
		public override string Message
		{
			get
			{ return msg;}
		}

		/// <summary>
		/// Constructor, allowing a custom error message to be given
		/// </summary>
		/// <param name="Message">Custom message to print</param>
		public SerialPortUnavialableException(string Message)
		{
			msg = Message; //save for later
		}
	}

	#endregion
	#region Serial Port Class

	/// <summary>
	/// Class that represents a serial port, which all other types of virtual or real serial ports should inherit from
	/// </summary>
	[Serializable]
	public abstract class SerialPortBase
	{
		#region Variables
		private SerialByteDelegate rxByteDelegatesDoNotUseDirectly; //manual event handler for when we get bytes
		private SerialLineDelegate rxLineDelegatesDoNotUseDirectly; //manual event handler for when we get lines
		private SerialLineDelegate txLineDelegatesDoNotUseDirectly; //manual event handler when we TX a line
		private string EndOfLine = "\r"; //line terminator appended to sent strings
		#endregion
		#region Save Serial Port Settings
		/// <summary>
		/// Concrete class must implement a function to store the serial port settings
		/// which can then be used to create an identicle port by using the Xml constructor
		/// </summary>
		/// <param name="txt">XML text writer to save the configuration</param>
		/// <remarks>Saved settings should include which serial port type it is, and all settings
		/// neccesary to connect to the port</remarks>
		/// <see cref="FromXml"/>
		public abstract void ToXml(XmlTextWriter txt);
		#endregion
		#region Abstract Illusion to the outside world
		/// <summary>
		/// Is the port open?
		/// </summary>
		public abstract bool IsOpen
		{ get;}

		public abstract bool IsAvailable
		{ get;}

		/// <summary>
		/// Function to open the port, if it is not already open
		/// </summary>
		public abstract void Open();

		/// <summary>
		/// Function to close the port, if it is not already closed
		/// </summary>
		public abstract void Close();

		/// <summary>
		/// Synchronous function to send a byte array, which should represends a string, across
		/// the serial port
		/// </summary>
		/// <param name="line">Buffer to send out</param>
		protected abstract void SendLine(string line);

		/// <summary>
		/// Asynchrous function to print a string to the Command Line Interface
		/// </summary>
		/// <param name="line">String to print</param>
		public abstract void PrintToCli(string line);

		/// <summary>
		/// Function to write a single byte with out any control what so ever (so no background CR LF
		/// literals are not stripped, or a CR/LF is not appended any ways
		/// </summary>
		/// <param name="someByte">Byte to write</param>
		public abstract void WriteByte(byte someByte);

		/// <summary>
		/// Function to deterimine equality
		/// </summary>
		/// <param name="obj">Port to compare against</param>
		/// <returns>True if the two are equal</returns>
		public override bool Equals(object obj)
		{
			if (!(obj is SerialPortBase)) return false;
			return this.ToString().Equals(((SerialPortBase)obj).ToString());
		}

		/// <summary>
		/// Hash function
		/// </summary>
		/// <returns>Returns hash code</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion 
		#region Constructor
		/// <summary>
		/// Creates a serial port object and makes sure the shared timeout thread is running
		/// </summary>
		public SerialPortBase()
		{
#if !CompactFramework
			//if this is the main serial port thread (we should only start it once), start the background time thread,
			//which triggers events when a certain amount of time had elapsed without the trigger condition being satisfied
			if(triggerThread == null)
			{
				triggerThread = new Thread(new ThreadStart(TriggerOnTimeThread));
				triggerThread.IsBackground = true; //make a background thread, as we do not want to keep the program open for this thread
				triggerThread.Name = "Signal time thread";
				triggerThread.Start(); //start our thread to check time
			}
#endif
		}
		#endregion
		#region Abstract Factory Serial Port

		/// <summary>
		/// Generic constructor for any serial port type.  Will parse the XML and figure out which type
		/// of serial port based upon the assembly it is located in and use the assembly constructor, or
		/// CreateFromXML method on it
		/// </summary>
		/// <param name="txt">XML text reader to get settings from</param>
		/// <returns>Serial port object corrisponding to the saved configuration settings</returns>
		public static SerialPortBase FromXml(XmlTextReader txt)
		{
			if(txt.Name != "SerialPort")
				throw new Exception("Can only parse SerialPort"); //we can only parse serial port type objects

			Assembly where = AppDomain.CurrentDomain.Load(txt.GetAttribute("Assembly")); //get our assembly

			Type type = where.GetType(txt.GetAttribute("Type")); //get the type from the assembly

			MethodInfo makeFromXml = type.GetMethod("CreateFromXml"); //determine if there is a CreateFromXml method
			if(makeFromXml != null)
				return (SerialPortBase)makeFromXml.Invoke(null,new object[]{txt}); //send arguments and return

			//otherwise, try to call the constructor
			ConstructorInfo makeFromXml2 = type.GetConstructor(new Type[]{typeof(XmlTextReader)});
			if(makeFromXml2 == null) //well, if we couldn't get the factory method or constructor, we are in the wrong place
				throw new Exception("Type " + txt.GetAttribute("type") + " should have a constructor that takes an xml text reader!");

			//return value
			return (SerialPortBase)(makeFromXml2.Invoke(new object[]{txt})); //invoke on new thing
		}
		#endregion
		#region Events

		/// <summary>
		/// Event handler for when we recieve a byte
		/// </summary>
		public event SerialByteDelegate RxByte
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{rxByteDelegatesDoNotUseDirectly += value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{rxByteDelegatesDoNotUseDirectly -= value;}
		}

		/// <summary>
		/// Event handler for when we recieve a line
		/// </summary>
		public event SerialLineDelegate RxLine
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{rxLineDelegatesDoNotUseDirectly += value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{rxLineDelegatesDoNotUseDirectly -= value;}
		}

		/// <summary>
		/// Event handler for when we tx a line
		/// </summary>
		public event SerialLineDelegate TxLine
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{txLineDelegatesDoNotUseDirectly += value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{txLineDelegatesDoNotUseDirectly -= value;}
		}

		/// <summary>
		/// Protected means for inherited classes to signal on byte recieve
		/// </summary>
		/// <param name="gotByte">Byte just recieved</param>
		protected void OnRecievedByte(byte gotByte)
		{
			if(rxByteDelegatesDoNotUseDirectly != null) //if we have something hooked up
				rxByteDelegatesDoNotUseDirectly(gotByte); //signal it
		}

		/// <summary>
		/// Protected means for inherited classes to signal on line recieve
		/// </summary>
		/// <param name="rxLine">Line just recieved</param>
		protected void OnRecievedLine(RxSerialLine rxLine)
		{
			AddHistory(rxLine); //add the line to the list before we do anything

			if(rxLineDelegatesDoNotUseDirectly != null) //if we have something hooked up
				rxLineDelegatesDoNotUseDirectly(rxLine); //signal it

			//search through the trigger on things
			object[] triggers;
			lock(triggersList) //take a stable copy of the list
				triggers = triggersList.ToArray();
			for(int i = 0; i < triggers.Length; i++)
			{
				TriggerCallHolder toCall = (TriggerCallHolder)triggers[i];
				if(toCall.CallOrNot.Method.Invoke(toCall.CallOrNot.Target,new object[] {rxLine,this} ).Equals(true))
				    toCall.FuncToCall.Method.Invoke(toCall.FuncToCall.Target,new object[] {rxLine,this}); //call the function to call at this point in time
			}
		}

		/// <summary>
		/// Protected means for inherited classes to signal on line tx
		/// </summary>
		/// <param name="txLine">Line just txed</param>
		protected void OnTxLine(RxSerialLine txLine)
		{
			if(txLineDelegatesDoNotUseDirectly != null) //if we have something hooked up
			{
				txLine.TimeStart = startTime;
				txLine.TimeStamp = sWatch.Timer_us;
				txLineDelegatesDoNotUseDirectly(txLine); //signal it.
			}
		}
		#endregion
		#region History

		private int numLinesOfHistory = 500; //number of lines of history to keep
		protected ArrayList history = new ArrayList(); //we do not want to have to loop through all of the hooked events to dump all of the history, so we keep a "static" list of things
		/// <summary>
		/// Returns the maximum number of lines to be buffered
		/// </summary>
		public int MaximumLinesOfHistory
		{
			get {return numLinesOfHistory;}
			set
			{
				numLinesOfHistory = value;	//change internal data
				while(history.Count > numLinesOfHistory) //remove stuff
					history.RemoveAt(0); 
			}
		}

		/// <summary>
		/// Synchronized function to return all the history in a table
		/// </summary>
		/// <returns>History since program start</returns>
		public RxSerialLine[] GetHistory()
		{
			lock(history) //synchronize ourself so we don't get events moving
				return (RxSerialLine[])history.ToArray(typeof(RxSerialLine));
		}

		/// <summary>
		/// Adds a recieved line to history, removing the (hce) earliest entries as a circular buffer
		/// </summary>
		/// <param name="rx">Just recieved line</param>
		protected void AddHistory(RxSerialLine rx)
		{
			lock(history) //once again, syncronize ourselves
			{
				history.Add(rx);	//add it to the end
				while(history.Count > numLinesOfHistory) //must we remove the first element?  if we have alot, this is an annoying way to clearHistory history, but we can use a really big history so that this will rarely happen
					history.RemoveAt(0);
			}
		}

		/// <summary>
		/// Synchronized function to return the most recent lines of history in a table
		/// </summary>
		/// <returns>Up to numLines of the latest history</returns>
		public RxSerialLine[] GetHistoryLines(int numLines)
		{
			lock(history) //synchronize ourself so we don't get events moving
			{
				if(numLines >= history.Count) //simplest case
					return (RxSerialLine[])history.ToArray(typeof(RxSerialLine));
				else
					return (RxSerialLine[])history.GetRange(history.Count-numLines,numLines).ToArray(typeof(RxSerialLine));

			}
		}

		/// <summary>
		/// Returns the number of lines of history availiable
		/// </summary>
		/// <returns>Nunber of lines of history</returns>
		public int HistoryLinesAvailable()
		{
			return history.Count;
		}

		/// <summary>
		/// Clears the currently stored history
		/// </summary>
		public void clearHistory()
		{
			lock(history) //synchronize
				history.Clear();
		}

		/// <summary>
		/// Gets the lines which happened up to 'howManyMs' milliseconds in the past
		/// </summary>
		/// <param name="howManyMs">How many (inclusive) milliseconds in the past to get</param>
		/// <returns>Lines recieved in the past howManyMs milliseconds</returns>
		public RxSerialLine[] GetHistoryTime(int howManyMs)
		{
			DateTime now = DateTime.Now.AddMilliseconds(-howManyMs); //get the time we are to be after in order to be in time

			//find the starting position, up to which there will be no recent times
			int historyLocation = 0;
			for(int i = history.Count-1; i >= 0; i--)
			{
				if(((RxSerialLine)history[i]).TimeRecieved < now)
				{
					historyLocation = i+1;
					break;
				}
			}

			//if we had nothing return empty
			if(historyLocation == history.Count)
				return new RxSerialLine[]{};

			//return the given range
			return (RxSerialLine[])history.GetRange(historyLocation,history.Count-historyLocation).ToArray(typeof(RxSerialLine));

		}
		#endregion
		#region Send and Wait For Response
		/// <summary>
		/// Default time to wait for a response
		/// </summary>
		public static int DefaultTimeToWaitForResponse = 2500;

		/// <summary>
		/// Sends a command and waits until a response is spewed
		/// </summary>
		/// <param name="commandToSend">Command to send</param>
		/// <param name="stringToLookFor">What to look for in the response</param>
		/// <returns>True on saw the string, or false if timed out</returns>
		public bool SendAndWaitForResponse(string commandToSend, string stringToLookFor)
		{
			return SendAndWaitForResponse(commandToSend,stringToLookFor,DefaultTimeToWaitForResponse);
		}
		/// <summary>
		/// Function to send a string and wait for a response where the function itself add's the carriage return
		/// and does not send if a end of line character is found already
		/// </summary>
		/// <param name="commandToSend">Command to send to the serial port</param>
		/// <param name="stringToLookFor">What to look for in the response (just a substring, regular expressions
		/// not allowed).</param>
		/// <returns>True if saw the response in the given time, false if not</returns>
		public bool SendAndWaitForResponseAutoNewLine(string commandToSend, string stringToLookFor)
		{
			return SendAndWaitForResponseAutoNewLine(commandToSend,stringToLookFor,DefaultTimeToWaitForResponse);
		}
		/// <summary>
		/// Function to send a string and wait for a response where the function itself add's the carriage return
		/// and does not send if a end of line character is found already
		/// </summary>
		/// <param name="commandToSend">Command to send to the serial port</param>
		/// <param name="stringToLookFor">What to look for in the response (just a substring, regular expressions
		/// not allowed).</param>
		/// <param name="millisecondsToWait">How many milliseconds to wait</param>
		/// <returns>True if saw the response in the given time, false if not</returns>
		public bool SendAndWaitForResponseAutoNewLine(string commandToSend, string stringToLookFor, int millisecondsToWait)
		{
			if(commandToSend.IndexOf(EndOfLine) != -1 || commandToSend.IndexOf('\n') != -1)
				throw new Exception("Not allowed to send '\\r' or '\\n' to this function!"); //error out

			if(stringToLookFor.IndexOf("/>") != -1) //index needs return
				commandToSend += EndOfLine; //send a new line
			else
				commandToSend = commandToSend ?? ""; //send as is, treating null as empty

			return SendAndWaitForResponse(commandToSend,stringToLookFor,millisecondsToWait);
		}

		/// <summary>
		/// Sends a command and waits until a response is spewed
		/// </summary>
		/// <param name="commandToSend">Command to send</param>
		/// <param name="stringToLookFor">What to look for in the response</param>
		/// <param name="millisecondsToWait">How many milliseconds to wait</param>
		/// <returns>True on saw the string, or false if timed out</returns>
		public bool SendAndWaitForResponse(string commandToSend, string stringToLookFor, int millisecondsToWait)
		{

			//trigger the thing on some kind of timeout
			TriggerOnTimeHolder hold = new TriggerOnTimeHolder(stringToLookFor,sWatch.Timer_us + millisecondsToWait*1000, this);
			toTrig.Add(hold); //add so when we timeout we can decide we have not seen something
			AddTrigger("",new EventTriggerDelegate(hold.FirstLine)); //hook onto our first new item
			SendString(commandToSend); //send it
			triggerOnTime.Set(); //wake up our thread so that it takes the current minmum time (e.g. our trigger)

			return hold.WaitForATrigger();
		}
		#endregion
		#region Send Short Cuts

		/// <summary>
		/// Function that will signal to the stack to reinitalize the PHIs but not dump config data
		/// </summary>
		public void FiberPullDisconnect()
		{
			SendString("FE010000");
			SendString("FE010000");
		}

		/// <summary>
		/// Function that will signal to the stack that fiber was plugged back in
		/// </summary>
		public void FiberPullConnect()
		{
			SendString("FE01FF00");
			SendString("FE01FF00");
		}
		#endregion
		#region Sending of Strings
		/// <summary>
		/// Sends a command to the serial port, guarding against needed carriage return
		/// </summary>
		/// <param name="s">String s, must not include any new line characters</param>
		public void SendString(string s)
		{
			lock(this) //to avoid a conflict
				SendLine(s + EndOfLine);
		}

		/// <summary>
		/// Functon to send a string and guard against a needed newline adding
		/// </summary>
		/// <param name="s">String to send</param>
		public void SendStringAutoNewLine(string s)
		{
			if(s.IndexOf('\r') != -1 || s.IndexOf('\n') != -1) //if we are sending a new line
				throw new Exception("Not allowed to send '\r' or '\n' to this function!"); //error out
		
			lock(this) //syncronize
				SendString(s); //send the string
		}

		protected static DateTime startTime = DateTime.Now;
		protected static StopWatch sWatch = new StopWatch(); //stop watch for timing in our preicision range in us
		#endregion
		#region Trigger on time and other misc holder classes
		private static AutoResetEvent triggerOnTime = new AutoResetEvent(false); //wakes up the time thread
		private static ArrayList toTrigDoNotUse = new ArrayList(); //backing list of pending timeouts
		private static ArrayList toTrig = ArrayList.Synchronized(toTrigDoNotUse); //pending timeouts, shared by all ports
		private static Thread triggerThread = null; //the single background time thread

		/// <summary>
		/// Internal thread to run to poll the time and send the "timeout" based triggers back
		/// </summary>
		private static void TriggerOnTimeThread()
		{
			try
			{
				while(true) //do forever
				{
					triggerOnTime.WaitOne();
					while(toTrig.Count != 0)
					{
						int count = toTrig.Count; //otherwise we run off the end
						for(int i = 0; i < count; i++) //loop through our objects
						{
							TriggerOnTimeHolder hold = (TriggerOnTimeHolder)toTrig[i]; //get our object
							if(sWatch.Timer_us > hold.TimeToTrigger)
							{
								hold.TriggeredOnTime();
								toTrig.Remove(hold);
							}
							count = toTrig.Count;
						}
						Thread.Sleep(300); //don't be too tight with polling time
					}
				}
					
			}
			catch(InvalidOperationException ex)
			{
				//on a exit..\.. or something.. we will get a op exception, which we just graciously ignore with an obnoxious warning
				Console.WriteLine("Exception in time thread " + ex.Message + " stack trace " + ex.StackTrace + " source " + ex.Source + " inner exception " + ex.InnerException);
			}
		}

		/// <summary>
		/// Class to hold state information about a trigger we send
		/// </summary>
		private class TriggerOnTimeHolder
		{
			private SerialPortBase myP; //to remove delegate when done ;)
			private string stringToFind; //string to find
			public double TimeToTrigger; //microsecond time to trigger on

			/// <summary>
			/// Called when we have not seen the find string in the envioed time interval and just triggered
			/// </summary>
			public void TriggeredOnTime()
			{
				if(!sawString) //first time?
				{
					sawTime = true;
					sawSomething.Set(); //wakeup who ever we need
				}
			}

			/// <summary>
			/// Signalled when either the string was seen or the time ran out
			/// </summary>
			AutoResetEvent sawSomething = new AutoResetEvent(false); //signals the waiting caller
			bool sawString = false;	//did we see our string
			bool sawTime = false;
			bool gotFirstLine = false;

			/// <summary>
			/// Constructor for the class
			/// </summary>
			/// <param name="stringToFind">String to look for coming in</param>
			/// <param name="timeToTrigger">Absolute time (as would be given from the public stop watch) to trigger on</param>
			/// <param name="port">Serial port we are to listen to</param>
			public TriggerOnTimeHolder(string stringToFind, double timeToTrigger, SerialPortBase port)
			{
				this.stringToFind = stringToFind;	//save our string
				myP = port; //and port
				TimeToTrigger = timeToTrigger; //save time
			}

			/// <summary>
			/// When we see the first line, hook up
			/// </summary>
			/// <param name="line">Line just recieved</param>
			/// <param name="sp">Port</param>
			public void FirstLine(RxSerialLine line, SerialPortBase sp)
			{
				if(!gotFirstLine) //only let it be set once
					gotFirstLine = true;
				else if(line.Line.IndexOf(stringToFind) != -1) //only go to string matching if it does not match so we get off the first line
				{
					sawString = true; //remember
					sawSomething.Set(); //wakeup
				}
			}

			/// <summary>
			/// Removes our first line callers
			/// </summary>
			private void Clean()
			{
				myP.RemoveTrigger(new EventTriggerDelegate(FirstLine)); //remove our hook to the first line
			}

			/// <summary>
			/// Waits for either the time to pass (e.g. timed out) or we see the line recieved
			/// </summary>
			/// <returns>True if the stringToFind was matched, false if a time out occurred</returns>
			/// <exception cref="Exception">If something else goes wrong (should never happen)</exception>
			public bool WaitForATrigger()
			{
				sawSomething.WaitOne(); //wait for ther to be a trigger
				Clean(); //clean up all of our hooks
				if(sawString) //did we get it?
					return true; //return

				if(sawTime) //timed out?
					return false; //return

				throw new Exception("Programming logic error!"); //something went wrong in this logic
			}
		}
		#endregion
		#region Triggers
		/// <summary>
		/// A saved trigger related to serial input
		/// </summary>
		protected class TriggerCallHolder
		{
			public CallOnLineDelegate CallOrNot;
			public EventTriggerDelegate FuncToCall;
			
			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="callOrNot">Whether to trigger or not delegate</param>
			/// <param name="funcToCall">Function to call if should trigger</param>
			public TriggerCallHolder(CallOnLineDelegate callOrNot, EventTriggerDelegate funcToCall)
			{
				CallOrNot = callOrNot;  //save CallOrNot delegate
				FuncToCall = funcToCall; //save EventTriggers function
			}

			/// <summary>
			/// Gets the hashcode of the trigger to call
			/// </summary>
			/// <returns>EventTriggers hash code</returns>
			public override int GetHashCode()
			{
				return FuncToCall.GetHashCode();
			}

			/// <summary>
			/// Comparison operator
			/// </summary>
			/// <param name="a">First object</param>
			/// <param name="b">Second object</param>
			/// <returns>True if equal</returns>
			public static bool operator ==(TriggerCallHolder a, TriggerCallHolder b)
			{
				object aa = a;
				object bb = b;
				if(aa == null && bb == null)
					return true;

				if(aa == null || bb == null)
					return false;

				return a.Equals(b);
			}

			/// <summary>
			/// Comparison operator
			/// </summary>
			/// <param name="a">First object</param>
			/// <param name="b">Second object</param>
			/// <returns>False if equal</returns>
			public static bool operator !=(TriggerCallHolder a, TriggerCallHolder b)
			{
				object aa = a;
				object bb = b;
				if(aa == null && bb == null)
					return false;

				if(aa == null || bb == null)
					return true;

				return !a.Equals(b);
			}

			/// <summary>
			/// Equality function
			/// </summary>
			/// <param name="obj">Object to compare to</param>
			/// <returns>True if equal</returns>
			public override bool Equals(object obj)
			{
				TriggerCallHolder a = obj as TriggerCallHolder;
				return FuncToCall == a.FuncToCall;
			}
		}

		/// <summary>
		/// Simple trigger to return true if some string was found in the line
		/// </summary>
		private class TriggerOnSeenString
		{
			private string triggerOn;
			public TriggerOnSeenString(string triggerOn)
			{ this.triggerOn = triggerOn;}

			public bool TriggerFunc(RxSerialLine line, SerialPortBase port)
			{
				return line.Line.IndexOf(triggerOn) != -1;
			}
		}

		/// <summary>
		/// List of triggers to check agains
		/// </summary>
		protected ArrayList triggersList = ArrayList.Synchronized(new ArrayList());
		#endregion
		#region Add and Remove Triggers

		/// <summary>
		/// Add's a trigger to our list to call specified functions when something comes in we want to see
		/// </summary>
		/// <param name="whetherToTriggerOrNot">Function to determine if the trigger should be called</param>
		/// <param name="functionToCall">Function to call if it gets call</param>
		public void AddTrigger(CallOnLineDelegate whetherToTriggerOrNot, EventTriggerDelegate functionToCall)
		{
			triggersList.Add(new TriggerCallHolder(whetherToTriggerOrNot,functionToCall)); //add a new callable thing
		}

		/// <summary>
		/// Adds a trigger for when we see some particular string come rolling accross
		/// </summary>
		/// <param name="stringToTriggerOn">String to trigger on</param>
		/// <param name="functiontoCall">Function to call when we see that string</param>
		public void AddTrigger(string stringToTriggerOn, EventTriggerDelegate functiontoCall)
		{
			TriggerOnSeenString triggerOnString = new TriggerOnSeenString(stringToTriggerOn); //make a call back
			AddTrigger(new CallOnLineDelegate(triggerOnString.TriggerFunc),functiontoCall); //add the trigger
		}

		/// <summary>
		/// Removes ALL instances of the trigger
		/// </summary>
		/// <param name="functionToCall">Function to call if it gets call</param>
		public void RemoveTrigger(EventTriggerDelegate functionToCall)
		{
			lock(triggersList) //lock the list
			{
				for(int i = 0; i < triggersList.Count; i++)
				{
					TriggerCallHolder holder = (TriggerCallHolder)triggersList[i];
					if(holder.FuncToCall == functionToCall) //how we locate it
					{
						triggersList.RemoveAt(i); //take it out
						i--; //other items moved down, keep position checking what you are removing ;)
					}
				} //otherwise missed
			}
		}
		#endregion
	}
	#endregion
	#region Static classes
	/// <summary>
	/// Class to hold serial port lines to store in the timestamped history
	/// </summary>
	public class RxSerialLine
	{
		public string Line; //what was recieved
		public double TimeStamp; //timestamp relative to time family memebers
		public DateTime TimeStart; //time when time stat
		
		/// <summary>
		/// Calculates time recieved from the time stampe
		/// </summary>
		public DateTime TimeRecieved
		{
			get
			{ 
				return TimeStart.AddMilliseconds(TimeStamp/1000.0); //time stamp relative to timestap_us plus milliseconds worth of seconds
			}
		}
	}

	#endregion
}
