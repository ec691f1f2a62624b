    /*
     * Walks an ANTLR syntax tree that describes a trigger sequencer (header, template variables,
     * condition terms, states and entry state) and fills a TriggerSequencer object from it. The
     * same tree is walked twice against the same TriggerSequencer. generateElements runs first and
     * creates template variables, pattern terms and states, and sets counter counts, default
     * actions and the trigger position. generateRelations runs second and looks up those objects
     * by name to build transitions, dynamic pattern sources, lane-zero flags and the entry state.
     * Each rule method consumes its node and leaves the following sibling in retTree_, which the
     * caller reads to continue.
     */
    using antlr.collections;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite {
	/// <summary>
	/// Tree parser whose protected rule methods mirror the tree's grammar. The public entry points
	/// choose the pass, and shared fields carry the current state and condition term from a parent
	/// rule to its children.
	/// </summary>
	public 	class TriggerSequencerTreeParser : antlr.TreeParser       
	 {
		/// <summary>
		/// Token type numbers that the parser's node types use. tokenNames_ is indexed by these
		/// same values, so IDENT (18) maps to the 19th entry.
		/// </summary>
		public const int EOF = 1;
		public const int NULL_TREE_LOOKAHEAD = 3;
		public const int WS = 4;
		public const int EQUAL = 5;
		public const int NOT_EQUAL = 6;
		public const int LTHAN = 7;
		public const int LTE = 8;
		public const int GTHAN = 9;
		public const int GTE = 10;
		public const int LCURLY = 11;
		public const int RCURLY = 12;
		public const int LPAREN = 13;
		public const int RPAREN = 14;
		public const int SEMI = 15;
		public const int COMMA = 16;
		public const int COMMENT = 17;
		public const int IDENT = 18;
		public const int STRING_IDENT = 19;
		public const int INTEGER = 20;
		public const int FILE_HEADER = 21;
		public const int TEMPLATE_VARIABLE = 22;
		public const int DEFAULT_ACTION = 23;
		public const int TRIGGER_POSITION = 24;
		public const int COUNTER_TERM = 25;
		public const int CT_BLOCK = 26;
		public const int CT_RELATION = 27;
		public const int PATTERN_TERM = 28;
		public const int PT_BLOCK = 29;
		public const int PT_DEFINITION = 30;
		public const int SET_DYNAMIC_SOURCE = 31;
		public const int LANE_ZERO_PATTERN = 32;
		public const int STATE = 33;
		public const int STATE_BLOCK = 34;
		public const int TRANSITION = 35;
		public const int CONDITION_LIST = 36;
		public const int CONDITION_EXPRESSION = 37;
		public const int CONDITION_TERM_REF = 38;
		public const int MODIFIER_AND = 39;
		public const int MODIFIER_OR = 40;
		public const int MODIFIER_NOT = 41;
		public const int ACTION_LIST = 42;
		public const int ENTRY_STATE = 43;
		public const int LITERAL_TSVersion = 44;
		public const int LITERAL_Description = 45;
		public const int LITERAL_TemplateVariable = 46;
		public const int LITERAL_Counter = 47;
		public const int LITERAL_PatternType = 48;
		public const int LITERAL_DefaultAction = 49;
		public const int LITERAL_TriggerPosition = 50;
		public const int LITERAL_CounterTerm = 51;
		public const int C1 = 52;
		public const int C2 = 53;
		public const int LITERAL_PatternTerm = 54;
		public const int LITERAL_DynamicPatternSource = 55;
		public const int LITERAL_State = 57;
		public const int LITERAL_IF = 58;
		public const int LITERAL_ELIF = 59;
		public const int LITERAL_ELSE = 60;
		public const int LITERAL_GOTO = 61;
		public const int LITERAL_THEN = 62;
		public const int LITERAL_AND = 63;
		public const int LITERAL_OR = 64;
		public const int LITERAL_NOT = 65;
		public const int LITERAL_Trigger = 66;
		public const int LITERAL_ExtTriggerOut = 67;
		public const int LITERAL_StoreUpstream = 68;
		public const int LITERAL_StoreDownstream = 69;
		public const int LITERAL_ResetC1 = 70;
		public const int LITERAL_IncC1 = 71;
		public const int LITERAL_ResetC2 = 72;
		public const int LITERAL_IncC2 = 73;
		public const int LITERAL_ENTRY = 74;

		/// <summary>
		/// A null assignment is ignored and the previous sequencer is kept. A sequencer must be
		/// assigned before either pass runs, because most rules dereference it.
		/// </summary>
		public TriggerSequencer TriggerSequencer {
		    set { if (value != null) triggerSequencer = value; }
		    get { return triggerSequencer; }
		}
		/// <summary>
		/// Filled only during the generateElements pass, with one entry per TEMPLATE_VARIABLE node.
		/// The list is never cleared, so running that pass twice adds every variable twice.
		/// </summary>
		public System.Collections.ArrayList TemplateVariables = new System.Collections.ArrayList();
		
		/// <summary>
		/// Target of both passes. Holds the states and condition terms the first pass registers,
		/// which the second pass then resolves by name.
		/// </summary>
		private TriggerSequencer triggerSequencer = null;
		/// <summary>
		/// Set by stateDefinition before its block is walked, so the transition rules attach to the
		/// state that encloses them.
		/// </summary>
		private State currentState = null;
		/// <summary>
		/// Set by counterTerm and patternTerm so that the nested block rules (ct_relation,
		/// pt_definition, laneZeroPattern, setDynamicSource) know which term to modify.
		/// </summary>
		private ConditionTerm currentConditionTerm = null;
		
		/// <summary>
		/// True during generateElements and false during generateRelations. Every rule with side
		/// effects checks it to decide which half of the work to do.
		/// </summary>
		private bool b_generateElements = true;
	
		/// <summary>
		/// First pass: creates and registers objects from the tree. Call it before
		/// generateRelations on the same tree and sequencer.
		/// </summary>
		public void generateElements(antlr.collections.AST _t) //throws RecognitionException
		{
								b_generateElements = true;
								tree(_t);
								_t = retTree_;
								retTree_ = _t;
		}
		
		/// <summary>
		/// Second pass: links the objects created by generateElements. Any name that pass did not
		/// register makes the lookups below throw a SemanticException.
		/// </summary>
		public void generateRelations(antlr.collections.AST _t) //throws RecognitionException
		{
								b_generateElements = false;
								tree(_t);
								_t = retTree_;
								retTree_ = _t;
		}
	/// <summary>
	/// Hands the token names to the base parser so that recognition errors can show readable token
	/// names.
	/// </summary>
	public TriggerSequencerTreeParser() {
		tokenNames = tokenNames_;
	}

	/// <summary>
	/// Top rule. It expects one header, then any number of template variables, then condition-term
	/// definitions, then states, and finally exactly one entry state, in that order.
	/// </summary>
	protected void tree(antlr.collections.AST _t) //throws RecognitionException
	{
		
		fileHeader(_t);
		_t = retTree_;
		{    // ( ... )*
			// A null node is replaced by ASTNULL so that the Type test works at the end of the
			// sibling list and ends the loop.
			for (;;)
			{
				if (_t == null)
					_t = ASTNULL;
				if ((_t.Type == TEMPLATE_VARIABLE))
				{
					templateVariableDefinition(_t);
					_t = retTree_;
				}
				else
				{
					break;
				}

			}
		}  // ( ... )*
		{    // ( ... )*
			for (;;)
			{
				if (_t == null)
					_t = ASTNULL;
				// Loops while the node type is in tokenSet_0_. conditionTermDefinition then
				// dispatches on the four term kinds it accepts.
				if ((tokenSet_0_.member(_t.Type)))
				{
					conditionTermDefinition(_t);
					_t = retTree_;
				}
				else
				{
					break;
				}

			}
		}  // ( ... )*
		{    // ( ... )*
			for (;;)
			{
				if (_t == null)
					_t = ASTNULL;
				if ((_t.Type == STATE))
				{
					stateDefinition(_t);
					_t = retTree_;
				}
				else
				{
					break;
				}

			}
		}  // ( ... )*
		// The entry state is required, so a tree that ends right after the states reaches match
		// with ASTNULL and fails there.
		entryStateDefinition(_t);
		_t = retTree_;
		retTree_ = _t;
	}
	
	/// <summary>
	/// Matches FILE_HEADER and walks into its children. The first identifier is consumed but not
	/// stored. An optional second identifier becomes the sequencer's Description, in both passes.
	/// </summary>
	protected void fileHeader(antlr.collections.AST _t) //throws RecognitionException
	{
		
		antlr.collections.AST fv = null;
		
		antlr.collections.AST __t5 = _t;
		match(_t,FILE_HEADER);
		_t = _t.getFirstChild();
		identifier(_t);
		_t = retTree_;
		{
			if (_t == null)
				_t = ASTNULL;
			// A missing description leaves ASTNULL here, which the NULL_TREE_LOOKAHEAD case
			// accepts. Any other node type is a syntax error.
			switch ( _t.Type )
			{
			case STRING_IDENT:
			case IDENT:
			{
				fv = (antlr.collections.AST)_t;
				identifier(_t);
				_t = retTree_;
				triggerSequencer.Description = fv.getText();
				break;
			}
			case NULL_TREE_LOOKAHEAD:
			{
				break;
			}
			default:
			{
				throw new antlr.NoViableAltException(_t);
			}
			 }
		}
		// Returns to the FILE_HEADER node and moves to its sibling, so the caller continues after
		// the whole subtree however many children were read.
		_t = __t5;
		_t = _t.getNextSibling();
		retTree_ = _t;
	}
	
	/// <summary>
	/// Reads a TEMPLATE_VARIABLE subtree with three children: a type keyword, a template
	/// description and a condition name. Their texts become a TemplateVariable.
	/// </summary>
	public void templateVariableDefinition(antlr.collections.AST _t) //throws RecognitionException
	{
		
		antlr.collections.AST t = null;
		antlr.collections.AST dn = null;
		antlr.collections.AST cn = null;
		
		TriggerSequencerTreeParser.TemplateVariable templateVar = null;
		
		antlr.collections.AST __t286 = _t;
		match(_t,TEMPLATE_VARIABLE);
		_t = _t.getFirstChild();
		t = (antlr.collections.AST)_t;
		
		tv_type(_t);
		_t = retTree_;
		dn = (antlr.collections.AST)_t;
		identifier(_t);
		_t = retTree_;
		cn = (antlr.collections.AST)_t;
		identifier(_t);
		_t = retTree_;
		_t = __t286;
		_t = _t.getNextSibling();
		
						// Only the first pass records the variable. The second pass still walks
						// the subtree so that the sibling position stays correct.
						if(b_generateElements)
						{
							templateVar = new TemplateVariable( t.getText(), dn.getText(), cn.getText());  
							TemplateVariables.Add( templateVar );
						}
					
		retTree_ = _t;
	}
	
	/// <summary>
	/// Dispatches on the node type to the matching term rule. Any other type raises
	/// NoViableAltException, although the caller's loop only enters here for types in tokenSet_0_.
	/// </summary>
	protected void conditionTermDefinition(antlr.collections.AST _t) //throws RecognitionException
	{
		
		if (_t == null)
			_t = ASTNULL;
		switch ( _t.Type )
		{
		case COUNTER_TERM:
		{
			counterTerm(_t);
			_t = retTree_;
			break;
		}
		case PATTERN_TERM:
		{
			patternTerm(_t);
			_t = retTree_;
			break;
		}
		case DEFAULT_ACTION:
		{
			defaultAction(_t);
			_t = retTree_;
			break;
		}
		case TRIGGER_POSITION:
		{
			triggerPosition(_t);
			_t = retTree_;
			break;
		}
		default:
		{
			throw new antlr.NoViableAltException(_t);
		}
		 }
		retTree_ = _t;
	}
	
	/// <summary>
	/// Reads a STATE subtree: the state name, then its block of transitions.
	/// </summary>
	protected void stateDefinition(antlr.collections.AST _t) //throws RecognitionException
	{
		
		antlr.collections.AST stateName = null;
		
		antlr.collections.AST __t292 = _t;
		match(_t,STATE);
		_t = _t.getFirstChild();
		stateName = (antlr.collections.AST)_t;
		identifier(_t);
		_t = retTree_;
		
						// The first pass creates a State and registers it. The second pass fetches
						// the same State by name, so the transitions built from this block attach
						// to the object registered earlier.
						if(b_generateElements)
						{
							currentState = new State(stateName.getText());
							triggerSequencer.AddState(currentState);
						}
						else
						{
							currentState = triggerSequencer.GetState(stateName.getText());
						}
					
		state_block(_t);
		_t = retTree_;
		_t = __t292;
		_t = _t.getNextSibling();
		retTree_ = _t;
	}
	
	/// <summary>
	/// Reads the ENTRY_STATE subtree. The named state is looked up only in the second pass, when
	/// every state has been registered.
	/// </summary>
	protected void entryStateDefinition(antlr.collections.AST _t) //throws RecognitionException
	{
		
		antlr.collections.AST stateName = null;
		
		antlr.collections.AST __t294 = _t;
		match(_t,ENTRY_STATE);
		_t = _t.getFirstChild();
		stateName = (antlr.collections.AST)_t;
		identifier(_t);
		_t = retTree_;
		_t = __t294;
		_t = _t.getNextSibling();
		
						 // A name that no stateDefinition registered throws a SemanticException
						 // rather than leaving EntryState unset.
						 if(!b_generateElements)
						 {
						 	State state = triggerSequencer.GetState(stateName.getText());
						 	if ( state == null )
						 		throw new antlr.SemanticException("Entry State " + stateName.getText() + " undefined!");
						 		
						 	triggerSequencer.EntryState = state;
						 }
					
		retTree_ = _t;
	}
	
	/// <summary>
	/// Accepts either a plain or a string identifier and moves past it. Callers keep the node
	/// beforehand to read its text.
	/// </summary>
	protected void identifier(antlr.collections.AST _t) //throws RecognitionException
	{
		
		if (_t == null)
			_t = ASTNULL;
		switch ( _t.Type )
		{
		case IDENT:
		{
			match(_t,IDENT);
			_t = _t.getNextSibling();
			break;
		}
		case STRING_IDENT:
		{
			match(_t,STRING_IDENT);
			_t = _t.getNextSibling();
			break;
		}
		default:
		{
			throw new antlr.NoViableAltException(_t);
		}
		 }
		retTree_ = _t;
	}
	
	/// <summary>
	/// Accepts the Counter or PatternType keyword. The keyword's text is later checked again by the
	/// TemplateVariable constructor.
	/// </summary>
	public void tv_type(antlr.collections.AST _t) //throws RecognitionException
	{
		
		if (_t == null)
			_t = ASTNULL;
		switch ( _t.Type )
		{
		case LITERAL_Counter:
		{
			match(_t,LITERAL_Counter);
			_t = _t.getNextSibling();
			break;
		}
		case LITERAL_PatternType:
		{
			match(_t,LITERAL_PatternType);
			_t = _t.getNextSibling();
			break;
		}
		default:
		{
			throw new antlr.NoViableAltException(_t);
		}
		 }
		retTree_ = _t;
	}
	
	/// <summary>
	/// Counter terms cannot be created, only edited. The first pass looks up a term the sequencer
	/// already holds, and the counter relation then updates its Count.
	/// </summary>
	protected void counterTerm(antlr.collections.AST _t) //throws RecognitionException
	{
		
		antlr.collections.AST counterName = null;
		
		antlr.collections.AST __t417 = _t;
		match(_t,COUNTER_TERM);
		_t = _t.getFirstChild();
		counterName = (antlr.collections.AST)_t;
		identifier(_t);
		_t = retTree_;
		
						// In the second pass currentConditionTerm is not refreshed, which is
						// harmless because ct_relation only acts in the first pass.
						if(b_generateElements)
						{
							currentConditionTerm = triggerSequencer.GetConditionTerm( counterName.getText() );
		 					if( currentConditionTerm == null )
		 						throw new antlr.SemanticException("New CounterTerms cannot be created! Only predefined CounterTerms may be changed!");
		 				}
		 			
		ct_block(_t);
		_t = retTree_;
		_t = __t417;
		_t = _t.getNextSibling();
		retTree_ = _t;
	}
	
	/// <summary>
	/// Reads a PATTERN_TERM subtree: the term name and its block.
	/// </summary>
	protected void patternTerm(antlr.collections.AST _t) //throws RecognitionException
	{
		
		antlr.collections.AST termName = null;
		
		antlr.collections.AST __t372 = _t;
		match(_t,PATTERN_TERM);
		_t = _t.getFirstChild();
		termName = (antlr.collections.AST)_t;
		identifier(_t);
		_t = retTree_;
		
						// The first pass builds a new PatternTerm, which pt_definition fills in.
						// The second pass reuses the registered term so that setDynamicSource and
						// laneZeroPattern modify the same object.
						if ( b_generateElements )
						{
							currentConditionTerm = new PatternTerm();
		 					currentConditionTerm.TermName = termName.getText();
		 				}
		 				else
		 				{
							currentConditionTerm = triggerSequencer.GetConditionTerm( termName.getText() );
						} 
					
		pt_block(_t);
		_t = retTree_;
		_t = __t372;
		_t = _t.getNextSibling();
		
		 				// The term is registered only after its block is walked, so Data is
		 				// already set when AddConditionTerm receives it.
		 				if( b_generateElements )
		 				{
		 					triggerSequencer.AddConditionTerm( currentConditionTerm );
		 				}
		 					
		retTree_ = _t;
	}
	
	/// <summary>
	/// Reads a DEFAULT_ACTION subtree holding one ACTION_LIST. In the first pass the collected
	/// action texts are passed to SetDefaultActions.
	/// </summary>
	protected void defaultAction(antlr.collections.AST _t) //throws RecognitionException
	{
		
		System.Collections.ArrayList al = new System.Collections.ArrayList();
		
		antlr.collections.AST __t415 = _t;
		match(_t,DEFAULT_ACTION);
		_t = _t.getFirstChild();
		al = actionList(_t);
		_t = retTree_;
		_t = __t415;
		_t = _t.getNextSibling();
		
						if( b_generateElements )
						{
							triggerSequencer.SetDefaultActions( al );
						}
					
		retTree_ = _t;
	}
	
	/// <summary>
	/// Reads a TRIGGER_POSITION subtree holding one INTEGER node and stores its value in the first
	/// pass.
	/// </summary>
	public void triggerPosition(antlr.collections.AST _t) //throws RecognitionException
	{
		
		antlr.collections.AST t = null;
		
		antlr.collections.AST __t420 = _t;
		match(_t,TRIGGER_POSITION);
		_t = _t.getFirstChild();
		t = _t;
		match(_t,INTEGER);
		_t = _t.getNextSibling();
		_t = __t420;
		_t = _t.getNextSibling();
		
						if ( b_generateElements )
						{
							// Convert.ToInt32 parses the integer text, for example "50" becomes
							// 50. Text outside the Int32 range throws an OverflowException.
							triggerSequencer.TriggerPosition = System.Convert.ToInt32( t.getText() );
						}
					
		retTree_ = _t;
	}
	
	/// <summary>
	/// Reads an ACTION_LIST subtree and returns the text of each action node in tree order. An
	/// empty list returns an empty ArrayList.
	/// </summary>
	protected System.Collections.ArrayList  actionList(antlr.collections.AST _t) //throws RecognitionException
	{
		System.Collections.ArrayList actions = new System.Collections.ArrayList();
		
		antlr.collections.AST __t532 = _t;
		match(_t,ACTION_LIST);
		_t = _t.getFirstChild();
		{    // ( ... )*
			for (;;)
			{
				if (_t == null)
					_t = ASTNULL;
				// Continues while the child's type is in tokenSet_1_. Each such child is checked
				// by action and then appended by actionItem.
				if ((tokenSet_1_.member(_t.Type)))
				{
					actionItem(_t, actions);
					_t = retTree_;
				}
				else
				{
					break;
				}

			}
		}    // ( ... )*
		_t = __t532;
		_t = _t.getNextSibling();
		retTree_ = _t;
		return actions;
	}
	
	/// <summary>
	/// A pattern block holds an optional dynamic-source node, then an optional lane-zero marker,
	/// then a required PT_DEFINITION, in that order.
	/// </summary>
	protected void pt_block(antlr.collections.AST _t) //throws RecognitionException
	{
		
		antlr.collections.AST __t385 = _t;
		match(_t,PT_BLOCK);
		_t = _t.getFirstChild();
		{
			if (_t == null)
				_t = ASTNULL;
			// If the block starts with a lane-zero marker or the definition, the dynamic source is
			// absent and nothing is consumed.
			switch ( _t.Type )
			{
			case SET_DYNAMIC_SOURCE:
			{
				dynPattern_expression(_t);
				_t = retTree_;
				break;
			}
			case LANE_ZERO_PATTERN:
			case PT_DEFINITION:
			{
				break;
			}
			default:
			{
				throw new antlr.NoViableAltException(_t);
			}
			 }
		}
		{
			if (_t == null)
				_t = ASTNULL;
			// After the optional source, only LANE_ZERO_PATTERN or PT_DEFINITION may follow. Any
			// other node, including a second source, is rejected.
			switch ( _t.Type )
			{
			case LANE_ZERO_PATTERN:
			{
				laneZeroPattern(_t);
				_t = retTree_;
				break;
			}
			case PT_DEFINITION:
			{
				break;
			}
			default:
			{
				throw new antlr.NoViableAltException(_t);
			}
			 }
		}
		pt_definition(_t);
		_t = retTree_;
		_t = __t385;
		_t = _t.getNextSibling();
		retTree_ = _t;
	}
	
	/// <summary>
	/// Delegates directly to setDynamicSource and passes its resulting position up unchanged.
	/// </summary>
	protected void dynPattern_expression(antlr.collections.AST _t) //throws RecognitionException
	{
		
		setDynamicSource(_t);
		_t = retTree_;
		retTree_ = _t;
	}
	
	/// <summary>
	/// Reads the PT_DEFINITION identifier. In the first pass its text becomes the current pattern
	/// term's Data.
	/// </summary>
	protected void pt_definition(antlr.collections.AST _t) //throws RecognitionException
	{
		
		antlr.collections.AST t = null;
		
		antlr.collections.AST __t388 = _t;
		match(_t,PT_DEFINITION);
		_t = _t.getFirstChild();
		t = (antlr.collections.AST)_t;
		identifier(_t);
		_t = retTree_;
		_t = __t388;
		_t = _t.getNextSibling();
		
			// The type test skips the assignment when the current term is not a PatternTerm.
			if ( b_generateElements && currentConditionTerm is PatternTerm)
			{
				PatternTerm pt = (PatternTerm)currentConditionTerm;
				pt.Data = t.getText();
			}
		
		retTree_ = _t;
	}
	
	/// <summary>
	/// The lane-zero marker is a single node with no children, so the rule matches it and moves
	/// straight to the next sibling.
	/// </summary>
	protected void laneZeroPattern(antlr.collections.AST _t) //throws RecognitionException
	{
		
		match(_t,LANE_ZERO_PATTERN);
		_t = _t.getNextSibling();
		
						// The flag is set only in the second pass, on the term patternTerm fetched
						// by name.
						if( !b_generateElements )
							((PatternTerm)currentConditionTerm).LaneZeroPattern = true;
					
		retTree_ = _t;
	}
	
	/// <summary>
	/// Reads the SET_DYNAMIC_SOURCE subtree naming another condition term. In the second pass that
	/// term becomes the current pattern term's DynamicPatternSource.
	/// </summary>
	protected void setDynamicSource(antlr.collections.AST _t) //throws RecognitionException
	{
		
		antlr.collections.AST termName = null;
		
		antlr.collections.AST __t404 = _t;
		match(_t,SET_DYNAMIC_SOURCE);
		_t = _t.getFirstChild();
		termName = (antlr.collections.AST)_t;
		identifier(_t);
		_t = retTree_;
		_t = __t404;
		_t = _t.getNextSibling();
		
						// Resolving the source in the second pass allows it to name a term defined
						// later in the tree.
						if( !b_generateElements )
			 			{
			 				ConditionTerm conditionSource = triggerSequencer.GetConditionTerm( termName.getText() );
			 				if ( conditionSource == null )
			 					throw new antlr.SemanticException("ConditionTerm " + termName.getText() + " undefined!");
			 					
			 				((PatternTerm)currentConditionTerm).DynamicPatternSource = conditionSource;
			 				// The source is assigned before the limit check so that
			 				// CheckDynamicPatternTargets counts it. If the check fails, the
			 				// assignment is undone before throwing, so the sequencer is left
			 				// without it.
			 				if ( !triggerSequencer.CheckDynamicPatternTargets() )
			 				{
			 					((PatternTerm)currentConditionTerm).DynamicPatternSource = null;
			 					throw new antlr.SemanticException("Dynamic Pattern Target cannot be set! Maximum number of Dynamic Pattern Targets reached");
		 					}
			 			}
		 			
		retTree_ = _t;
	}
	
	/// <summary>
	/// A counter block holds exactly one CT_RELATION. The rule walks into it and then resumes after
	/// the block.
	/// </summary>
	protected void ct_block(antlr.collections.AST _t) //throws RecognitionException
	{
		
		antlr.collections.AST __t420 = _t;
		match(_t,CT_BLOCK);
		_t = _t.getFirstChild();
		ct_relation(_t);
		_t = retTree_;
		_t = __t420;
		_t = _t.getNextSibling();
		retTree_ = _t;
	}
	
	/// <summary>
	/// Reads a relation of the form counter, operator, integer. Only the count may change: the
	/// counter name and operator must match the values already stored in the term.
	/// </summary>
	protected void ct_relation(antlr.collections.AST _t) //throws RecognitionException
	{
		
		antlr.collections.AST term = null;
		antlr.collections.AST op = null;
		antlr.collections.AST count = null;
		
		antlr.collections.AST __t424 = _t;
		match(_t,CT_RELATION);
		_t = _t.getFirstChild();
		term = (antlr.collections.AST)_t;
		counter_name(_t);
		_t = retTree_;
		op = (antlr.collections.AST)_t;
		cc_operator(_t);
		_t = retTree_;
		count = _t;
		match(_t,INTEGER);
		_t = _t.getNextSibling();
		_t = __t424;
		_t = _t.getNextSibling();
		
						// For example, a stored term with counter "C1" and a given operator
						// accepts the same counter and operator with count 7 and sets Count to 7.
						// A relation naming "C2" instead throws.
						if( b_generateElements && currentConditionTerm is CounterTerm )
	 					{
	 						CounterTerm ct = (CounterTerm) currentConditionTerm;
	 						if( ct.Counter != term.getText() )
		 						throw new antlr.SemanticException("Counter of CounterTern \"" + ct.TermName + "\" cannot be changed! only the Count value may be modified!");
		 					
		 					if( ct.Operator != op.getText() )
		 						throw new antlr.SemanticException("Operator of CounterTerm \"" + ct.TermName + "\" cannot be changed! only the Count value may be modified!");
		 					
		 					// Convert.ToUInt32 parses the integer text. A value above 4294967295
		 					// throws an OverflowException.
		 					ct.Count = System.Convert.ToUInt32( count.getText() );
		 				}
		 			
		retTree_ = _t;
	}
	
	/// <summary>
	/// Accepts only the C1 or C2 counter keyword.
	/// </summary>
	protected void counter_name(antlr.collections.AST _t) //throws RecognitionException
	{
		
		if (_t == null)
			_t = ASTNULL;
		switch ( _t.Type )
		{
		case C1:
		{
			match(_t,C1);
			_t = _t.getNextSibling();
			break;
		}
		case C2:
		{
			match(_t,C2);
			_t = _t.getNextSibling();
			break;
		}
		default:
		{
			throw new antlr.NoViableAltException(_t);
		}
		 }
		retTree_ = _t;
	}
	
	/// <summary>
	/// Accepts one of the six comparison tokens. ct_relation then compares its text with the term's
	/// stored Operator.
	/// </summary>
	protected void cc_operator(antlr.collections.AST _t) //throws RecognitionException
	{
		
		if (_t == null)
			_t = ASTNULL;
		switch ( _t.Type )
		{
		case EQUAL:
		{
			match(_t,EQUAL);
			_t = _t.getNextSibling();
			break;
		}
		case NOT_EQUAL:
		{
			match(_t,NOT_EQUAL);
			_t = _t.getNextSibling();
			break;
		}
		case LTHAN:
		{
			match(_t,LTHAN);
			_t = _t.getNextSibling();
			break;
		}
		case LTE:
		{
			match(_t,LTE);
			_t = _t.getNextSibling();
			break;
		}
		case GTHAN:
		{
			match(_t,GTHAN);
			_t = _t.getNextSibling();
			break;
		}
		case GTE:
		{
			match(_t,GTE);
			_t = _t.getNextSibling();
			break;
		}
		default:
		{
			throw new antlr.NoViableAltException(_t);
		}
		 }
		retTree_ = _t;
	}
	
	/// <summary>
	/// A state block holds one transition chain, which transitionDefinition walks.
	/// </summary>
	protected void state_block(antlr.collections.AST _t) //throws RecognitionException
	{
		
		antlr.collections.AST __t427 = _t;
		match(_t,STATE_BLOCK);
		_t = _t.getFirstChild();
		transitionDefinition(_t);
		_t = retTree_;
		_t = __t427;
		_t = _t.getNextSibling();
		retTree_ = _t;
	}
	
	/// <summary>
	/// Each state needs one IF, then zero or more ELIF, then one ELSE. A chain without an ELSE
	/// fails when elseTransition calls match.
	/// </summary>
	protected void transitionDefinition(antlr.collections.AST _t) //throws RecognitionException
	{
		
		ifTransition(_t);
		_t = retTree_;
		{    // ( ... )*
			for (;;)
			{
				if (_t == null)
					_t = ASTNULL;
				if ((_t.Type == LITERAL_ELIF))
				{
					elseIfTransition(_t);
					_t = retTree_;
				}
				else
				{
					break;
				}

			}
		}  // ( ... )*
		elseTransition(_t);
		_t = retTree_;
		retTree_ = _t;
	}
	
	/// <summary>
	/// Builds the IF transition labelled "IF" and stores it on the current state in the second
	/// pass. In the first pass the subtree is only walked.
	/// </summary>
	protected void ifTransition(antlr.collections.AST _t) //throws RecognitionException
	{
		
		Transition ifTransition = null;
		
		antlr.collections.AST __t434 = _t;
		match(_t,LITERAL_IF);
		_t = _t.getFirstChild();
		ifTransition=transitionExpression(_t, "IF");
		_t = retTree_;
		_t = __t434;
		_t = _t.getNextSibling();
		
						// transitionExpression returns null in the first pass, so the assignment
						// is limited to the second pass.
						if( !b_generateElements )
		 				{
            				currentState.IfTransition= ifTransition;
        				}
	 				
		retTree_ = _t;
	}
	
	/// <summary>
	/// Each ELIF transition, labelled "ELSE IF", is appended to the current state's list in tree
	/// order, which keeps the order the branches appear in.
	/// </summary>
	protected void elseIfTransition(antlr.collections.AST _t) //throws RecognitionException
	{
		
		Transition elseIfTransition = null;
		
		antlr.collections.AST __t436 = _t;
		match(_t,LITERAL_ELIF);
		_t = _t.getFirstChild();
		elseIfTransition=transitionExpression(_t, "ELSE IF");
		_t = retTree_;
		_t = __t436;
		_t = _t.getNextSibling();
		
						if( !b_generateElements )
		 				{
            				currentState.ElseIfTransitions.Add(elseIfTransition);
        				}
	 				
		retTree_ = _t;
	}
	
	/// <summary>
	/// The ELSE branch has no condition list: it holds optional actions and then a target state
	/// name.
	/// </summary>
	protected void elseTransition(antlr.collections.AST _t) //throws RecognitionException
	{
		
		antlr.collections.AST stateName = null;
		Transition elseTransition = null;
		System.Collections.ArrayList actions = new System.Collections.ArrayList();
		
		antlr.collections.AST __t438 = _t;
		match(_t,LITERAL_ELSE);
		_t = _t.getFirstChild();
		{
			if (_t == null)
				_t = ASTNULL;
			// If the first child is already an identifier, there is no action list and actions
			// stays empty.
			switch ( _t.Type )
			{
			case IDENT:
			case STRING_IDENT:
			{
				break;
			}
			case ACTION_LIST:
			{
				actions = actionList(_t);
				_t = retTree_;
				break;
			}
			default:
			{
				throw new antlr.NoViableAltException(_t);
			}
			 }
		}
		stateName = (antlr.collections.AST)_t;
		identifier(_t);
		_t = retTree_;
		_t = __t438;
		_t = _t.getNextSibling();
		
						// The target state must already be registered. The ELSE transition hides
						// its condition term and copies the action texts in order before it is
						// stored on the current state.
						if(!b_generateElements)
						{
							State s = triggerSequencer.GetState( stateName.getText() );
							if( s == null )
								throw new antlr.SemanticException("Target State " + stateName.getText() + " undefined!");
							elseTransition = new Transition(triggerSequencer, "ELSE", currentState, s);
							elseTransition.ShowConditionTerm( false );
							foreach( string action in actions )
								elseTransition.AddAction( action );
							currentState.ElseTransition = elseTransition;
						}
					
		retTree_ = _t;
	}
	
	/// <summary>
	/// Shared by the IF and ELIF rules. It reads a TRANSITION subtree (condition list, optional
	/// actions, target state) and returns a Transition labelled with descr in the second pass, or
	/// null in the first.
	/// </summary>
	protected Transition  transitionExpression(antlr.collections.AST _t,
		string descr
	) //throws RecognitionException
	{
		Transition transition;
		
		antlr.collections.AST stateName = null;
		transition = null;
		
		System.Collections.ArrayList al = new System.Collections.ArrayList();
		System.Collections.ArrayList cl = null;
		
		antlr.collections.AST __t443 = _t;
		match(_t,TRANSITION);
		_t = _t.getFirstChild();
		cl = conditionList(_t);
		_t = retTree_;
		{
			if (_t == null)
				_t = ASTNULL;
			switch ( _t.Type )
			{
			case IDENT:
			case STRING_IDENT:
			{
				break;
			}
			case ACTION_LIST:
			{
				al = actionList(_t);
				_t = retTree_;
				break;
			}
			default:
			{
				throw new antlr.NoViableAltException(_t);
			}
			 }
		}
		stateName = (antlr.collections.AST)_t;
		identifier(_t);
		_t = retTree_;
		_t = __t443;
		_t = _t.getNextSibling();
		
						// A target state that is not registered throws. Otherwise each condition
						// keeps its AND, OR and NOT flags as it is added, and each action text is
						// added in tree order.
						if(!b_generateElements)
						{
							State state = triggerSequencer.GetState( stateName.getText() );
		 					if( state == null )
		 						throw new antlr.SemanticException("Target State " + stateName.getText() + " undefined!");
		 					transition = new Transition(triggerSequencer, descr, currentState, state);
		 					foreach( _conditionExpression ce in cl)
								transition.AddConditionTerm( ce.term, ce.and, ce.or, ce.not );
								
							foreach( string action in al )
								transition.AddAction( action );
		 				}
		 			
		retTree_ = _t;
		return transition;
	}
	
	/// <summary>
	/// Collects one _conditionExpression per CONDITION_EXPRESSION child. An empty list produces a
	/// transition with no condition terms.
	/// </summary>
	protected System.Collections.ArrayList  conditionList(antlr.collections.AST _t) //throws RecognitionException
	{
		System.Collections.ArrayList conditionList = new System.Collections.ArrayList();
		
		antlr.collections.AST __t526 = _t;
		match(_t,CONDITION_LIST);
		_t = _t.getFirstChild();
		{    // ( ... )*
			for (;;)
			{
				if (_t == null)
					_t = ASTNULL;
				if ((_t.Type == CONDITION_EXPRESSION))
				{
					conditionExpression(_t, conditionList);
					_t = retTree_;
				}
				else
				{
					break;
				}

			}
		}    // ( ... )*
		_t = __t526;
		_t = _t.getNextSibling();
		retTree_ = _t;
		return conditionList;
	}
	
	/// <summary>
	/// A condition is an optional AND or OR, then an optional NOT, then a term reference. The flags
	/// record which modifier nodes were present.
	/// </summary>
	protected void conditionExpression(antlr.collections.AST _t,
		System.Collections.ArrayList cl
	) //throws RecognitionException
	{
		
		antlr.collections.AST a = null;
		antlr.collections.AST o = null;
		antlr.collections.AST n = null;
		antlr.collections.AST term = null;
		
		antlr.collections.AST __t530 = _t;
		match(_t,CONDITION_EXPRESSION);
		_t = _t.getFirstChild();
		{
			if (_t == null)
				_t = ASTNULL;
			// AND and OR share one optional slot, so at most one of them can be set for a
			// condition.
			switch ( _t.Type )
			{
			case MODIFIER_AND:
			{
				a = _t;
				match(_t,MODIFIER_AND);
				_t = _t.getNextSibling();
				break;
			}
			case MODIFIER_OR:
			{
				o = _t;
				match(_t,MODIFIER_OR);
				_t = _t.getNextSibling();
				break;
			}
			case CONDITION_TERM_REF:
			case MODIFIER_NOT:
			{
				break;
			}
			default:
			{
				throw new antlr.NoViableAltException(_t);
			}
			 }
		}
		{
			if (_t == null)
				_t = ASTNULL;
			switch ( _t.Type )
			{
			case CONDITION_TERM_REF:
			{
				break;
			}
			case MODIFIER_NOT:
			{
				n = _t;
				match(_t,MODIFIER_NOT);
				_t = _t.getNextSibling();
				break;
			}
			default:
			{
				throw new antlr.NoViableAltException(_t);
			}
			 }
		}
		term = _t;
		match(_t,CONDITION_TERM_REF);
		_t = _t.getNextSibling();
		_t = __t530;
		_t = _t.getNextSibling();
		
						ConditionTerm ct = triggerSequencer.GetConditionTerm( term.getText() );
						if( ct == null )
							throw new antlr.SemanticException("ConditionTerm " + term.getText() + " undefined!");
						// For "AND NOT X" this adds and=true, or=false, not=true with the term X.
						// The term lookup runs in both passes, so an unknown term name fails
						// already in the first pass.
						cl.Add( new _conditionExpression(((a != null)), ((o != null)), ((n != null)), ct) );
					
		retTree_ = _t;
	}
	
	/// <summary>
	/// Validates one action node, then appends the node's text to the list that actionList owns.
	/// </summary>
	protected void actionItem(antlr.collections.AST _t,
		System.Collections.ArrayList al
	) //throws RecognitionException
	{
		
		antlr.collections.AST a = null;
		
		a = (antlr.collections.AST)_t;
		action(_t);
		_t = retTree_;
		al.Add(a.getText());
		retTree_ = _t;
	}
	
	/// <summary>
	/// Accepts one of nine action keywords and rejects everything else with NoViableAltException.
	/// </summary>
	protected void action(antlr.collections.AST _t) //throws RecognitionException
	{
		
		if (_t == null)
			_t = ASTNULL;
		switch ( _t.Type )
		{
		case LITERAL_Trigger:
		{
			match(_t,LITERAL_Trigger);
			_t = _t.getNextSibling();
			break;
		}
		case LITERAL_ExtTriggerOut:
		{
			match(_t,LITERAL_ExtTriggerOut);
			_t = _t.getNextSibling();
			break;
		}
		case LITERAL_StoreUpstream:
		{
			match(_t,LITERAL_StoreUpstream);
			_t = _t.getNextSibling();
			break;
		}
		case LITERAL_StoreDownstream:
		{
			match(_t,LITERAL_StoreDownstream);
			_t = _t.getNextSibling();
			break;
		}
		case LITERAL_ResetC1:
		{
			match(_t,LITERAL_ResetC1);
			_t = _t.getNextSibling();
			break;
		}
		case LITERAL_IncC1:
		{
			match(_t,LITERAL_IncC1);
			_t = _t.getNextSibling();
			break;
		}
		case LITERAL_ResetC2:
		{
			match(_t,LITERAL_ResetC2);
			_t = _t.getNextSibling();
			break;
		}
		case LITERAL_IncC2:
		{
			match(_t,LITERAL_IncC2);
			_t = _t.getNextSibling();
			break;
		}
		case LITERAL_DefaultAction:
		{
			match(_t,LITERAL_DefaultAction);
			_t = _t.getNextSibling();
			break;
		}
		default:
		{
			throw new antlr.NoViableAltException(_t);
		}
		 }
		retTree_ = _t;
	}

	/// <summary>
	/// Display names indexed by token type number. Entries 0 and 2 are placeholders for unused type
	/// numbers.
	/// </summary>
	public static readonly string[] tokenNames_ = new string[] {
		@"""<0>""",
		@"""EOF""",
		@"""<2>""",
		@"""NULL_TREE_LOOKAHEAD""",
		@"""WS""",
		@"""EQUAL""",
		@"""NOT_EQUAL""",
		@"""LTHAN""",
		@"""LTE""",
		@"""GTHAN""",
		@"""GTE""",
		@"""LCURLY""",
		@"""RCURLY""",
		@"""LPAREN""",
		@"""RPAREN""",
		@"""SEMI""",
		@"""COMMA""",
		@"""COMMENT""",
		@"""IDENT""",
		@"""STRING_IDENT""",
		@"""INTEGER""",
		@"""FILE_HEADER""",
		@"""TEMPLATE_VARIABLE""",
		@"""DEFAULT_ACTION""",
		@"""TRIGGER_POSITION""",
		@"""COUNTER_TERM""",
		@"""CT_BLOCK""",
		@"""CT_RELATION""",
		@"""PATTERN_TERM""",
		@"""PT_BLOCK""",
		@"""PT_DEFINITION""",
		@"""SET_DYNAMIC_SOURCE""",
		@"""LANE_ZERO_PATTERN""",
		@"""STATE""",
		@"""STATE_BLOCK""",
		@"""TRANSITION""",
		@"""CONDITION_LIST""",
		@"""CONDITION_EXPRESSION""",
		@"""CONDITION_TERM_REF""",
		@"""MODIFIER_AND""",
		@"""MODIFIER_OR""",
		@"""MODIFIER_NOT""",
		@"""ACTION_LIST""",
		@"""ENTRY_STATE""",
		@"""TSVersion""",
		@"""Description""",
		@"""TemplateVariable""",
		@"""Counter""",
		@"""PatternType""",
		@"""DefaultAction""",
		@"""TriggerPosition""",
		@"""CounterTerm""",
		@"""C1""",
		@"""C2""",
		@"""PatternTerm""",
		@"""DynamicPatternSource""",
		@"""Lane0Pattern""",
		@"""State""",
		@"""IF""",
		@"""ELIF""",
		@"""ELSE""",
		@"""GOTO""",
		@"""THEN""",
		@"""AND""",
		@"""OR""",
		@"""NOT""",
		@"""Trigger""",
		@"""ExtTriggerOut""",
		@"""StoreUpstream""",
		@"""StoreDownstream""",
		@"""ResetC1""",
		@"""IncC1""",
		@"""ResetC2""",
		@"""IncC2""",
		@"""ENTRY"""
	};
	
	/// <summary>
	/// Holds one parsed condition until the Transition exists, then is read by transitionExpression
	/// to call AddConditionTerm.
	/// </summary>
	private class _conditionExpression {
		public bool and;
		public bool or;
		public bool not;
		public ConditionTerm term;

		public _conditionExpression(bool and, bool or, bool not, ConditionTerm term) {
			this.and=and;
			this.or=or;
			this.not=not;
			this.term=term;
		}
	}

	/// <summary>
	/// The kind of template: one for the Counter keyword and one for the PatternType keyword.
	/// </summary>
	public enum TemplateType {
		COUNTER_TEMPLATE,
		PATTERN_TEMPLATE
	}

	/// <summary>
	/// One template variable: its kind, the template description and the name of the condition term
	/// it refers to.
	/// </summary>
	public class TemplateVariable {
		public TemplateType Type;
		public string TemplateDescription;
		public string ConditionName;
		
		public TemplateVariable(string type, string templateDescription, string conditionName) {
			// The type text is compared exactly with the two keyword spellings. Any other text
			// throws a SemanticException, so an object with an unset Type is never returned.
			if( "Counter" == type )
				Type = TemplateType.COUNTER_TEMPLATE;
			else if ( "PatternType" == type )
				Type = TemplateType.PATTERN_TEMPLATE;
			else
				throw new antlr.SemanticException("TemplateType: " + type + " unknown!");
				
			TemplateDescription = templateDescription;
			ConditionName = conditionName;
		}
	}
	
/// <summary>
/// The bit words for the set of node types that the top rule's condition-term loop accepts.
/// </summary>
private static long[] mk_tokenSet_0_() {
		long[] data = { 327155712L, 0L};
	return data;
}
	/// <summary>
	/// Used by tree() to decide whether the next node starts another condition-term definition.
	/// </summary>
	public static readonly antlr.collections.impl.BitSet tokenSet_0_ = new antlr.collections.impl.BitSet(mk_tokenSet_0_());
private static long[] mk_tokenSet_1_() {
		long[] data = { 562949953421312L, 1020L, 0L, 0L};
	return data;
}
	/// <summary>
	/// Used by actionList to decide whether the next child is an action item.
	/// </summary>
	public static readonly antlr.collections.impl.BitSet tokenSet_1_ = new antlr.collections.impl.BitSet(mk_tokenSet_1_());
	}
}
