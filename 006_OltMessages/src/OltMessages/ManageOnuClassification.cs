/*
 * Builds and reads the ONU classification table message. The layout is a port label, then for a
 * set a rule count and that many rules. Each rule is a queue label, priority, action, clause count
 * and clauses, and each clause is a field byte, a MacAddress and an operator byte. The message's
 * Pack and Unpack call down into rule and clause Pack and Unpack, so the three layouts must stay
 * in step. SetToGetMessage and SetToSetMessage change setMsg and msgId together, and new messages
 * start as get. Each level defines its own equality, hashing and cloning.
 */
using System;
using System.Linq;

namespace OltMessages
{
	using System.IO;
	using OltCommunicationLib;
	using QueueLabel = OltCommunicationLib.QueueLabel;
	using Utilities;
	/// <summary>
	/// Volume 4, Section 3.11
	/// </summary>
	public class OnuClassifciationClause : IPackable, ICloneable
	{

		/// <summary>
		/// Starts at MacAddress.Default so a clause built by the rule constructor can be packed
		/// without a null label.
		/// </summary>
		public MacAddress				lookupValue = MacAddress.Default;
		public FilterFieldSelect	field;
		public FilterOperators		op;

        #region ICloneable Members

        /// <summary>
        /// lookupValue is copied as is, without calling its Clone.
        /// </summary>
        public object Clone()
        {
			return new OnuClassifciationClause() 
			{
				lookupValue = this.lookupValue,
				field = this.field,
				op = this.op
			};
        }

        #endregion

        #region IPackable Members

        /// <summary>
        /// Writes field, lookup value and operator in the order Unpack reads them: one byte, the
        /// MacAddress encoding, one byte.
        /// </summary>
        public void Pack(BinaryWriter b)
        {
            b.Write((byte)this.field);
            this.lookupValue.Pack(b);
            b.Write((byte)this.op);
        }

        public void Unpack(BinaryReader b)
        {
            this.field = (FilterFieldSelect)b.ReadByte();
            this.lookupValue = new MacAddress(b);
            this.op = (FilterOperators)b.ReadByte();
        }
        #endregion

        #region to string
		public override string ToString()
		{
            return ToString(0);
        }
        public string ToString(int tabCount)
		{
			string tabs = new string('\t', tabCount);
			string retString = "";

            retString += tabs + "Field " + this.field + "\n";
            retString += tabs + "LookupValue " + this.lookupValue + "\n";
            retString += tabs + "operator " + this.op + "\n";
			return retString;
		}
        #endregion
		/// <summary>
		/// Hashes only lookupValue, which Equals also compares, so equal clauses hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return lookupValue.GetHashCode();
		}
		public static bool operator==(OnuClassifciationClause a, OnuClassifciationClause b)
		{
			// Casting to object makes these null checks reference tests instead of calls back into
			// this operator.
			object left = a;
			object right = b;
			if (left == null && right == null) return true;
			if (left == null || right == null) return false;
			return a.Equals(b);
		}
		public static bool operator!=(OnuClassifciationClause a, OnuClassifciationClause b)
		{
			object left = a;
			object right = b;
			if (left == null && right == null) return false;
			if (left == null || right == null) return true;
			return !a.Equals(b);
		}
		public override bool Equals(object obj)
		{
			OnuClassifciationClause a = obj as OnuClassifciationClause;
			if ((object)a == null) return false;
			if (field != a.field) return false;
			if (lookupValue != a.lookupValue) return false;
			if (op != a.op) return false;
			return true;
		}
    }
	
	/// <summary>
	/// One classification rule: a receive queue label, a priority, an action and up to numClauses
	/// clauses.
	/// </summary>
	public class OnuClassificationRule : IPackable, ICloneable
	{
		
		public QueueLabel queueToRecieveFrame = QueueLabel.Default;
		public byte PriorityOfRule;
		public byte Action = 1;
		public byte numClauses;
		/// <summary>
		/// Five preallocated clauses, but only the first numClauses are packed, compared or
		/// printed; Unpack replaces the array with one of exactly numClauses entries.
		/// </summary>
		public OnuClassifciationClause[] clauses = new OnuClassifciationClause[5];

		public OnuClassificationRule()
		{
			for (int i=0; i<clauses.Length; i++)
				clauses[i] = new OnuClassifciationClause();
		}

        #region IPacker Members

        public void Pack(BinaryWriter b)
        {
            this.queueToRecieveFrame.Pack(b);
            b.Write(this.PriorityOfRule);
            b.Write(this.Action);
            b.Write(this.numClauses);
            // The loop is bounded by numClauses, not clauses.Length, so a count above the array
            // size throws IndexOutOfRangeException.
            for (int i=0; i<this.numClauses; i++)
                this.clauses[i].Pack(b);
        }

        public void Unpack(BinaryReader b)
        {
            this.queueToRecieveFrame = new QueueLabel(b);
            this.PriorityOfRule = b.ReadByte();
            this.Action = b.ReadByte();
            this.numClauses = b.ReadByte();
            this.clauses = new OnuClassifciationClause[this.numClauses];
            for (int i=0; i<this.numClauses; i++) {
                this.clauses[i] = new OnuClassifciationClause();
                this.clauses[i].Unpack(b);
            }

        }

        #endregion
		
		#region ICloneable Members

		public object Clone()
		{
			// Every clause slot is cloned, including those past numClauses.
			OnuClassificationRule clone = new OnuClassificationRule();
			clone.Action = this.Action;
			for (int i=0; i<this.clauses.Length; i++) {
				clone.clauses[i] = (OnuClassifciationClause)this.clauses[i].Clone();
			}
			clone.numClauses = this.numClauses;
			clone.PriorityOfRule = this.PriorityOfRule;
			clone.queueToRecieveFrame = (QueueLabel)this.queueToRecieveFrame.Clone();
			return clone;
		}

		#endregion

		/// <summary>
		/// Hashes the queue label only; Equals also compares it, so equal rules hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return this.queueToRecieveFrame.GetHashCode();
		}
		
		public static bool operator==(OnuClassificationRule a, OnuClassificationRule b)
		{
			object left = a;
			object right = b;
			if (left == null && right == null) return true;
			if (left == null || right == null) return false;
			return a.Equals(b);
		}
		
		public static bool operator!=(OnuClassificationRule a, OnuClassificationRule b)
		{
			object left = a;
			object right = b;
			if (left == null && right == null) return false;
			if (left == null || right == null) return true;
			return !a.Equals(b);
		}
		
		public override bool Equals(object obj)
		{
			OnuClassificationRule rule = obj as OnuClassificationRule;
			// Casting null to the rule type makes this call the overloaded operator, which returns
			// true for a null rule.
			if (rule == (OnuClassificationRule)null) return false;
			if (this.queueToRecieveFrame != rule.queueToRecieveFrame) return false;
			if (this.PriorityOfRule != rule.PriorityOfRule) return false;
			if (this.Action != rule.Action) return false;
			// Counts must match first. Clauses are then compared pairwise by position, so the same
			// clauses in another order are unequal.
			if (this.numClauses != rule.numClauses) return false;
            for (int i = 0; i < this.numClauses; i++)
                if (this.clauses[i] != rule.clauses[i])
					return false;
			return true;
		}

		#region ToString
		public override string ToString()
		{
            return ToString(0);
        }
        public string ToString(int tabCount)
        {
			string tabs = new string('\t',tabCount);
			string retString = tabs;
            retString += "RxQ = " + this.queueToRecieveFrame + "\n" + tabs;
            retString += "Priority " + this.PriorityOfRule + "\n" + tabs;
            retString += "Action " + this.Action + "\n" + tabs;
            retString += "numClauses: " + this.numClauses + "\n";
			// Also stops at the array end, so a numClauses larger than clauses.Length prints
			// without throwing.
			for (int i=0; i < this.numClauses && i < this.clauses.Length; i++) {
				retString += tabs + " Clause " + i;
				retString += this.clauses[i].ToString(tabCount+1);
			}
			return retString;
        }
        #endregion
    }
	
	/// <summary>
	/// Manage onu Classification message has two message formats. 
	/// (see an explanation in the cxpp documentation):
	/// 
	/// Set: This will replace as much of the classification table for the desired onu as the incoming 
	/// message will overwirte. So if a set is for a 3 rule classification table
	/// and th onu currently has 5 rules, the set would overwrite the first 3. 
	/// 
	/// Note that NumRules must be specified
	/// 
	/// Get: will return the current classification rules. There is no additional information in
	/// the message regarding numRules.
	/// </summary>
	public class ManageOnuClassification : Message, IGetMessage, ISetMessage, IPortLabel, ICloneable
	{
		
        #region constructors
		/// <summary>
		/// Chains to the default constructor first, so the rules are filled and the message is a
		/// get before the port label is stored.
		/// </summary>
		public ManageOnuClassification(PortLabel prt):this()
		{
			MyPortLabel = prt;
		}
		public ManageOnuClassification()
		{
			// Fills all eight slots, so a set can pack up to eight rules without the caller
			// creating them.
			for (int i=0; i<rules.Length; i++)			
				rules[i] = new OnuClassificationRule();
			
			this.SetToGetMessage();
		}
        #endregion

		#region public fields
		//
		// messages
		//
		public PortLabel			onuToModify = PortLabel.Default;
		public byte					numRules;
		/// <summary>
		/// Eight preallocated slots; numRules says how many are sent or compared, and Unpack
		/// replaces the array with exactly numRules entries.
		/// </summary>
		public OnuClassificationRule[] rules = new OnuClassificationRule[8];
        #endregion		

		#region message manipulation
#region IGetMessage Members

        /// <summary>
        /// sets messageId to be a get
        /// </summary>
        public void SetToGetMessage()
        {
            setMsg = false;
			this.msgId = (ushort)MessageIds.GetOnuClassificationRule; //see msg document
		}

        #endregion

        #region ISetMessage Members

        /// <summary>
        /// sets message id to be a set
        /// </summary>
        public void SetToSetMessage()
        {
            setMsg = true;
			this.msgId = (ushort)MessageIds.SetOnuClassificationRule; //see msg document
		}

        #endregion

		#region public methods
		public override void Unpack(byte[] data)
		{
			try {
				BinaryReader b;
				base.Unpack(data, out b);
				this.onuToModify = new PortLabel(b);
				// A set reply carries only the port label, so reading stops there and the rules
				// keep what was sent.
				if (this.setMsg) return;
				this.numRules = b.ReadByte();
				this.rules = new OnuClassificationRule[this.numRules];
				for (int i=0; i<this.numRules; i++) {
					this.rules[i] = new OnuClassificationRule();
					this.rules[i].Unpack(b);
				}
			} catch (IndexOutOfRangeException e) {
				throw new Exception("On line exception was " + e.Message +
					"\nOriginal exception trace " + e.StackTrace + 
				                    "\n\nWhen unpacking classifcation index out of bounds data is:\n" + util.WriteBytes(data), e);
			}
		}
		
		public override byte[] Pack(ushort corrTag)
		{
			this.corrTag = corrTag;
			MemoryStream strm = new MemoryStream();
			BigEndianBinaryWriter b = new BigEndianBinaryWriter(strm);
			this.onuToModify.Pack(b);
			// The layout is chosen by msgId rather than setMsg; any id other than the two
			// classification ids throws.
			switch(msgId) {
				case (ushort)MessageIds.GetOnuClassificationRule:
				break;
				case (ushort)MessageIds.SetOnuClassificationRule:
                    for (int i = 0; i < this.numRules; i++) {
                        // Every rule about to be sent has Action forced to 1, which changes the
                        // caller's rule objects as a side effect.
                        this.rules[i].Action = 1;
                    }
					// Example: numRules 3 writes the port label, the byte 3, then rules 0 to 2; a
					// get writes the port label only.
					b.Write(this.numRules);
					for (int i=0; i<this.numRules; i++) {
						this.rules[i].Pack(b);
                    }
				break;
				default:
					throw new Exception("Cannot pack type " + msgId + " in manage Onu classification.");
			}
			return base.Pack(corrTag, strm.ToArray());
        }
        #endregion
		#endregion

		#region Private Members
		private bool setMsg = false;
		#endregion
		
		#region IPortLabel Members

		public PortLabel MyPortLabel
		{
			get
			{
				return this.onuToModify;
			}
			set
			{
				this.onuToModify = value;
			}
		}

		#endregion

        #region ToString
        public override string MessageData()
		{
			string retString = "";
			retString += "Target: " + this.onuToModify + "\n";
			retString += "Num rules " + this.numRules + "\n";
			// Bounded by both numRules and the array length, so a count above the array does not
			// throw here.
			for (int rule=0; rule < this.numRules && rule < rules.Length; rule++) {
				retString += "Rule " + rule + "\n";
				retString += this.rules[rule].ToString() + "\n";
			}
            return retString;
        }
        #endregion
		
		#region Hashing and Equatibility
		public override int GetHashCode()
		{
			// Hashes the port label only; Equals compares it too, so equal messages hash alike.
			return this.onuToModify.GetHashCode();
		}
		
		public static bool operator==(ManageOnuClassification a, ManageOnuClassification b)
		{
			object left = a;
			object right = b;
			if (left == null && right == null) return true;
			if (left == null || right == null) return false;
			return a.Equals(b);
		}
		
		public static bool operator!=(ManageOnuClassification a, ManageOnuClassification b)
		{
			object left = a;
			object right = b;
			if (left == null && right == null) return false;
			if (left == null || right == null) return true;
			return !a.Equals(b);
		}
		
		public override bool Equals(object obj)
		{
			ManageOnuClassification ma = obj as ManageOnuClassification;
			if (ma == (ManageOnuClassification)null) return false;
			if (this.onuToModify != ma.onuToModify) return false;
			if (this.numRules != ma.numRules) return false;
			//check for contents. NOTE in the case where there are duplicate rules, we don't need to care
            //as this is a legal behavior on the part of the Onu as of 12/1/06. Because of this!
			//we need to make sure we dont have two copies of the same rule counted as being in the
			//list twice
			bool[] hasBeenMatched = new bool[this.numRules];
			// Each of this message's rules must claim a distinct, unclaimed rule of the other. For
			// example, with A,A against A,B, the first A claims slot 0. The second A finds slot 0
			// taken and B unequal, so the result is false.
			for (int i=0; i<this.numRules; i++) {
				bool foundMatch = false;
				for (int j=0; j<this.numRules; j++)
					if (this.rules[i] == ma.rules[j] && !hasBeenMatched[j]) {
						foundMatch = true;
						hasBeenMatched[j] = true;
						break;
					}
				if (foundMatch == false)
					return false;
			}
			return true;
		}
		#endregion
		#region ICloneable Members

		/// <summary>
		/// Returns a deep copy of itself
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			ManageOnuClassification c = new ManageOnuClassification();
			c.numRules = this.numRules;
			// Copies all rule slots, not just numRules, through each rule's Clone.
			for (int i=0; i < this.rules.Length; i++) {
				c.rules[i] = (OnuClassificationRule)this.rules[i].Clone();
			}
            c.onuToModify = (PortLabel)this.onuToModify.Clone();
			// setMsg and msgId are both copied, so the clone keeps the get or set layout.
			c.setMsg = this.setMsg;
			c.msgId = this.msgId;
			return c;
		}

		#endregion
    }
}
