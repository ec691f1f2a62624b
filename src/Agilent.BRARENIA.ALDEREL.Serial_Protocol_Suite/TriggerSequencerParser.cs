/*
 * Parses a trigger-sequencer description from a token stream, using one token of lookahead, and
 * builds an ANTLR abstract syntax tree of it. Parsing starts at file(), which reads the version
 * header, any template-variable blocks, the condition terms, the State definitions and finally the
 * ENTRY clause. Each rule method consumes tokens with match and leaves its subtree in the
 * inherited returnAST field, and the caller reads that field right away, before calling the next
 * rule overwrites it. Wrapping rules build a new imaginary node such as STATE or TRANSITION with
 * astFactory.make, while block rules reuse their opening brace or parenthesis token as the root
 * and retype it. Tree building is skipped whenever inputState.guessing is nonzero, and an
 * unexpected token raises NoViableAltException or the exception thrown by match.
 */
namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite 
{
	// Generate header specific to antlr.CSharp tool output
	
	// C# Parser
	

	using antlr;

	using ASTFactory				= antlr.ASTFactory;
	using ASTPair					= antlr.ASTPair;
	using BitSet                    = antlr.collections.impl.BitSet;
	
	/// <summary>
	/// Recursive-descent parser over the token types listed below. A caller constructs it over a
	/// lexer or a token buffer, calls file(), and then reads the finished tree from getAST().
	/// IsTemplateFile is the only state it exposes beyond the tree.
	/// </summary>
	public	class TriggerSequencerParser : antlr.LLkParser
    {
		/// <summary>
		/// Token type numbers, which must agree with the types the lexer emits. Each value is also
		/// the index of its display name in tokenNames_, so the constants and that array must
		/// change together. Types 21 through 43 are node types that the parser creates itself; they
		/// are not read from input.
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
        /// <summary>
        /// The missing values 52, 53, 56 and 70 to 73 are token types that the rules below refer to
        /// by number only.
        /// </summary>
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
		public const int LITERAL_ENTRY = 74;
		
		
        /// <summary>
        /// Called by every constructor that takes a lookahead depth. It installs the display names
        /// used in error messages and makes sure an AST factory exists before any rule runs, since
        /// every rule creates nodes through astFactory.
        /// </summary>
        protected void initialize()
        {
            tokenNames = tokenNames_;
            initializeFactory();
        }
		
		
        /// <summary>
        /// Set to true by templateVariableDefinition as soon as one TemplateVariable block is
        /// parsed outside guessing mode. Nothing in this class resets it, so a parser instance that
        /// is reused keeps the value from earlier input.
        /// </summary>
        public bool IsTemplateFile = false;
		/// <summary>
		/// The lookahead depth k is passed through to LLkParser. The public constructors fix it at
		/// 1, which is enough for the rules below because they only ever inspect LA(1).
		/// </summary>
		protected TriggerSequencerParser(TokenBuffer tokenBuf, int k) : base(tokenBuf, k)
		{
			initialize();
		}
		
        /// <summary>
        /// Parses from an already buffered token stream with one token of lookahead; the chained
        /// constructor runs initialize.
        /// </summary>
        public TriggerSequencerParser(TokenBuffer tokenBuf) :this(tokenBuf,1)
        {
		}
        
        /// <summary>
        /// Variant that reads directly from a token stream such as a lexer; initialize must run
        /// here too, or astFactory would be missing when the first rule builds a node.
        /// </summary>
        protected TriggerSequencerParser(TokenStream lexer, int k) : base(lexer,k)
        {
            initialize();
        }
		
        public TriggerSequencerParser(TokenStream lexer) : this(lexer,1)
        {
        }
        
        /// <summary>
        /// Continues on input state shared with another parser. It calls initialize itself because
        /// it does not chain to the other constructors.
        /// </summary>
        public TriggerSequencerParser(ParserSharedInputState state) : base(state,1)
        {
            initialize();
        }
        
	/// <summary>
	/// Entry rule: a header, then zero or more TemplateVariable definitions, then the sequencer
	/// body. The parts are not wrapped in a common root. addASTChild chains them as siblings, so
	/// returnAST is the FILE_HEADER node and the other top-level nodes follow it as next siblings.
	/// Example: a file with one template variable yields FILE_HEADER, TEMPLATE_VARIABLE, then the
	/// nodes of triggerSequencerDefinition.
	/// </summary>
	public void file() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST file_AST = null;
		
		// The header is mandatory and must come first. fileHeader matches TSVersion itself and
		// throws if that keyword is absent.
		fileHeader();
		if (0 == inputState.guessing)
		{
			astFactory.addASTChild(currentAST, returnAST);
		}
        {
            // ( ... )*
            for (;;)
            {
                // Only the TemplateVariable keyword starts a template-variable definition, so one
                // token of lookahead decides whether to loop again.
                if ((LA(1) == LITERAL_TemplateVariable))
                {
                    templateVariableDefinition();
                    if (0 == inputState.guessing)
                    {
                        astFactory.addASTChild(currentAST, returnAST);
                    }
                }
                else
                {
                    break;
                }
                
            }
        }    // ( ... )*
		// Whatever follows the last template variable must be the sequencer body, and that body
		// must end with the ENTRY clause.
		triggerSequencerDefinition();
		if (0 == inputState.guessing)
		{
			astFactory.addASTChild(currentAST, returnAST);
		}
		// currentAST.root is the first node of the flat sibling list built above.
		file_AST = currentAST.root;
		returnAST = file_AST;
	}
	
	/// <summary>
	/// Reads TSVersion, an optional '=', and a version identifier, then an optional Description
	/// clause of the same shape, and wraps them as FILE_HEADER(version, description). Example:
	/// TSVersion = a Description b supplies both children. Without Description, d_AST stays null
	/// and only the version is given to make.
	/// </summary>
	public void fileHeader() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST fileHeader_AST = null;
		antlr.collections.AST v_AST = null;
		antlr.collections.AST d_AST = null;
		
		match(LITERAL_TSVersion);
		// The '=' is optional. An IDENT or STRING_IDENT here means the version follows directly,
		// and any other token is rejected.
		switch ( LA(1) )
		{
		case EQUAL:
		{
			astFactory.create(LT(1));
			match(EQUAL);
			break;
		}
		case IDENT:
		case STRING_IDENT:
		{
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		// The version node is kept in v_AST rather than added to currentAST, so it appears only
		// inside the FILE_HEADER node built below.
		identifier();
		if (0==inputState.guessing)
		{
			v_AST = (antlr.collections.AST)returnAST;
		}
		{
            // The no-Description branch accepts exactly the keywords that can start the next part
            // of the file. A misspelled keyword therefore fails here, at the header, instead of
            // further on.
            switch (LA(1))
            {
                case LITERAL_Description:
                    {
                        match(LITERAL_Description);
                        {
                            switch (LA(1))
                            {
                                case EQUAL:
                                    {
                                        astFactory.create(LT(1));
                                        match(EQUAL);
                                        break;
                                    }
                                case IDENT:
                                case STRING_IDENT:
                                    {
                                        break;
                                    }
                                default:
                                    {
                                        throw new NoViableAltException(LT(1), getFilename());
                                    }
                            }
                        }
                        identifier();
                        if (0 == inputState.guessing)
                        {
                            d_AST = (antlr.collections.AST)returnAST;
                        }
                        break;
                    }
                case LITERAL_TemplateVariable:
                case LITERAL_DefaultAction:
                case LITERAL_TriggerPosition:
                case LITERAL_CounterTerm:
                case LITERAL_PatternTerm:
                case LITERAL_State:
                case LITERAL_ENTRY:
                    {
                        break;
                    }
                default:
                    {
                        throw new NoViableAltException(LT(1), getFilename());
                    }
            }
		}
		if ( 0==inputState.guessing ) 
		{
			fileHeader_AST = currentAST.root;
			// Builds FILE_HEADER as the root with the version and then the description as
			// children, replacing whatever currentAST held.
			fileHeader_AST = (antlr.collections.AST) astFactory.make( (new antlr.collections.impl.ASTArray(3)).add(astFactory.create(FILE_HEADER,"FILE_HEADER")).add(v_AST).add(d_AST));
			currentAST.root = fileHeader_AST;
			// Points currentAST.child at the new node's last child so that any later addASTChild
			// would append after it. The same sequence follows every wrapper node built in this
			// class.
			if ( (null != fileHeader_AST) && (null != fileHeader_AST.getFirstChild()) )
				currentAST.child = fileHeader_AST.getFirstChild();
			else
				currentAST.child = fileHeader_AST;
			currentAST.advanceChildToEnd();
		}
		returnAST = fileHeader_AST;
	}
	
	/// <summary>
	/// Parses the TemplateVariable keyword followed by its brace block, and wraps the block's three
	/// sibling nodes (the type keyword and two identifiers) as children of TEMPLATE_VARIABLE.
	/// </summary>
	public void templateVariableDefinition() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST templateVariableDefinition_AST = null;
		antlr.collections.AST tvd_AST = null;
		
		match(LITERAL_TemplateVariable);
		tv_block();
		if (0==inputState.guessing)
		{
			tvd_AST = (antlr.collections.AST)returnAST;
		}
		if ( 0==inputState.guessing ) 
		{
			templateVariableDefinition_AST = currentAST.root;
			templateVariableDefinition_AST = (antlr.collections.AST) astFactory.make( (new antlr.collections.impl.ASTArray(2)).add(astFactory.create(TEMPLATE_VARIABLE,"TEMPLATE_VARIABLE")).add(tvd_AST));
            // This assignment sits inside the same guessing guard as the tree building, so a
            // speculative parse never marks the input as a template.
            IsTemplateFile = true;
			currentAST.root = templateVariableDefinition_AST;
			if ( (null != templateVariableDefinition_AST) && (null != templateVariableDefinition_AST.getFirstChild()) )
				currentAST.child = templateVariableDefinition_AST.getFirstChild();
			else
				currentAST.child = templateVariableDefinition_AST;
			currentAST.advanceChildToEnd();
		}
		returnAST = templateVariableDefinition_AST;
	}
	
	/// <summary>
	/// Parses zero or more condition-term definitions, then zero or more State definitions, then
	/// exactly one ENTRY clause, in that fixed order. A term written after the first State is not
	/// accepted: the state loop exits and entryStateDefinition then fails to match ENTRY. No
	/// wrapper node is created, and the pieces are returned as a flat sibling list.
	/// </summary>
	public void triggerSequencerDefinition() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST triggerSequencerDefinition_AST = null;
		
		{ // ( ... )*
			for (;;)
			{
				// tokenSet_0_ is the set of tokens that can start a conditionTermDefinition.
				// Membership decides whether another term follows; anything else ends the loop.
				if ((tokenSet_0_.member(LA(1))))
				{
					conditionTermDefinition();
					if (0==inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
				}
				else
				{
					break;
				}
			}
		}    // ( ... )*
		{ // ( ... )*
			for (;;)
			{
				// The State keyword alone decides another state; the first other token passes
				// control to the ENTRY requirement.
				if ((LA(1) == LITERAL_State))
				{
					stateDefinition();
					if (0==inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
				}
				else
				{
					break;
				}
			}
		}    // ( ... )*
		// Mandatory: if the body has no ENTRY clause, match throws here.
		entryStateDefinition();
		if (0 == inputState.guessing)
		{
			astFactory.addASTChild(currentAST, returnAST);
		}
		triggerSequencerDefinition_AST = currentAST.root;
		returnAST = triggerSequencerDefinition_AST;
	}
	
	/// <summary>
	/// Accepts either an IDENT or a STRING_IDENT token and returns it as a single leaf with its own
	/// token type and text. Callers that need a different node type retype the node afterwards, as
	/// conditionExpression does.
	/// </summary>
	public void identifier() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST identifier_AST = null;
		
		switch ( LA(1) )
		{
		case IDENT:
		{
			antlr.collections.AST tmp21_AST = null;
			tmp21_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp21_AST);
			match(IDENT);
			if ( 0==inputState.guessing ) 
			{
				identifier_AST = currentAST.root;
			}
			break;
		}
		case STRING_IDENT:
		{
			antlr.collections.AST tmp22_AST = null;
			tmp22_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp22_AST);
			match(STRING_IDENT);
			if ( 0==inputState.guessing ) 
			{
				identifier_AST = currentAST.root;
			}
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		returnAST = identifier_AST;
	}
	
	/// <summary>
	/// Parses '{' type identifier identifier [';'] '}' and returns the three nodes as siblings with
	/// no root. The braces and the semicolon leave no node. Because the semicolon is optional,
	/// {Counter a b} and {Counter a b;} give the same nodes.
	/// </summary>
	public void tv_block() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST tv_block_AST = null;
		antlr.Token  lc = null;
		antlr.collections.AST lc_AST = null;
		
		lc = LT(1);
		lc_AST = (antlr.collections.AST)astFactory.create(lc);
		match(LCURLY);
		tv_type();
		_ = returnAST;
		astFactory.addASTChild(currentAST, returnAST);
		identifier();
		_ = returnAST;
		astFactory.addASTChild(currentAST, returnAST);
		identifier();
		_ = returnAST;
		astFactory.addASTChild(currentAST, returnAST);
		{
            // Only ';' or '}' may follow the second identifier. Any other token throws
            // NoViableAltException.
            switch (LA(1))
            {
                case SEMI:
                    {
                        match(SEMI);
                        break;
                    }
                case RCURLY:
                    {
                        break;
                    }
                default:
                    {
                        throw new NoViableAltException(LT(1), getFilename());
                    }
            }
		}
		match(RCURLY);
		tv_block_AST = currentAST.root;
		returnAST = tv_block_AST;
	}
	
	/// <summary>
	/// Accepts exactly one of the two type keywords, Counter or PatternType, as a leaf node. Any
	/// other token throws NoViableAltException.
	/// </summary>
	public void tv_type() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST tv_type_AST = null;
		
		switch ( LA(1) )
		{
		case LITERAL_Counter:
		{
			antlr.collections.AST tmp23_AST = null;
			tmp23_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp23_AST);
			match(LITERAL_Counter);
			if ( 0==inputState.guessing ) 
			{
				tv_type_AST = currentAST.root;
			}
			break;
		}
		case LITERAL_PatternType:
		{
			antlr.collections.AST tmp24_AST = null;
			tmp24_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp24_AST);
			match(LITERAL_PatternType);
			if ( 0==inputState.guessing ) 
			{
				tv_type_AST = currentAST.root;
			}
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		returnAST = tv_type_AST;
	}
	
	/// <summary>
	/// Dispatches on the next keyword to one of four kinds of definition and returns that rule's
	/// tree unchanged. These case labels must match tokenSet_0_: triggerSequencerDefinition tests
	/// that set before calling here, and a token in the set with no case would throw instead of
	/// ending the loop.
	/// </summary>
	public void conditionTermDefinition() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST conditionTermDefinition_AST = null;
		
		switch ( LA(1) )
		{
		case LITERAL_CounterTerm:
		{
			counterTerm();
			if (0==inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			break;
		}
        case LITERAL_PatternTerm:
        {
            patternTerm();
            if (0 == inputState.guessing)
            {
                astFactory.addASTChild(currentAST, returnAST);
            }
            break;
        }
		case LITERAL_DefaultAction:
		{
			defaultAction();
			if (0==inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			break;
		}
		case LITERAL_TriggerPosition:
		{
			triggerPosition();
			if (0==inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		conditionTermDefinition_AST = currentAST.root;
		returnAST = conditionTermDefinition_AST;
	}
	
	/// <summary>
	/// Parses State name { ... } into STATE(name, STATE_BLOCK). The name comes from identifier, so
	/// it may be an IDENT or a STRING_IDENT.
	/// </summary>
	public void stateDefinition() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST stateDefinition_AST = null;
		antlr.collections.AST s_AST = null;
		antlr.collections.AST sb_AST = null;
		
		match(LITERAL_State);
		identifier();
		if (0==inputState.guessing)
		{
			s_AST = (antlr.collections.AST)returnAST;
		}
		state_block();
		if (0==inputState.guessing)
		{
			sb_AST = (antlr.collections.AST)returnAST;
		}
		if ( 0==inputState.guessing ) 
		{
			stateDefinition_AST = currentAST.root;
			stateDefinition_AST = (antlr.collections.AST) astFactory.make( (new antlr.collections.impl.ASTArray(3)).add(astFactory.create(STATE,"STATE")).add(s_AST).add(sb_AST));
			currentAST.root = stateDefinition_AST;
			if ( (null != stateDefinition_AST) && (null != stateDefinition_AST.getFirstChild()) )
				currentAST.child = stateDefinition_AST.getFirstChild();
			else
				currentAST.child = stateDefinition_AST;
			currentAST.advanceChildToEnd();
		}
		returnAST = stateDefinition_AST;
	}
	
	/// <summary>
	/// Parses ENTRY followed by a state name into ENTRY_STATE(name). Nothing here checks that the
	/// name matches a State defined earlier.
	/// </summary>
	public void entryStateDefinition() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST entryStateDefinition_AST = null;
		antlr.Token  es = null;
		antlr.collections.AST es_AST = null;
		antlr.collections.AST n_AST = null;
		
		es = LT(1);
		es_AST = (antlr.collections.AST)astFactory.create(es);
		match(LITERAL_ENTRY);
		identifier();
		if (0==inputState.guessing)
		{
			n_AST = (antlr.collections.AST)returnAST;
		}
		if ( 0==inputState.guessing ) 
		{
			entryStateDefinition_AST = currentAST.root;
			entryStateDefinition_AST = (antlr.collections.AST) astFactory.make( (new antlr.collections.impl.ASTArray(2)).add(astFactory.create(ENTRY_STATE,"ENTRY_STATE")).add(n_AST));
			currentAST.root = entryStateDefinition_AST;
			if ( (null != entryStateDefinition_AST) && (null != entryStateDefinition_AST.getFirstChild()) )
				currentAST.child = entryStateDefinition_AST.getFirstChild();
			else
				currentAST.child = entryStateDefinition_AST;
			currentAST.advanceChildToEnd();
		}
		returnAST = entryStateDefinition_AST;
	}
	
	/// <summary>
	/// Parses CounterTerm name { relation } into COUNTER_TERM(name, CT_BLOCK). The name and the
	/// block are held in locals and assembled only after both have parsed.
	/// </summary>
	public void counterTerm() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST counterTerm_AST = null;
		antlr.collections.AST n_AST = null;
		antlr.collections.AST ct_AST = null;
		
		match(LITERAL_CounterTerm);
		identifier();
		if (0==inputState.guessing)
		{
			n_AST = (antlr.collections.AST)returnAST;
		}
		ct_block();
		if (0==inputState.guessing)
		{
			ct_AST = (antlr.collections.AST)returnAST;
		}
		if ( 0==inputState.guessing ) 
		{
			counterTerm_AST = currentAST.root;
			counterTerm_AST = (antlr.collections.AST) astFactory.make( (new antlr.collections.impl.ASTArray(3)).add(astFactory.create(COUNTER_TERM,"COUNTER_TERM")).add(n_AST).add(ct_AST));
			currentAST.root = counterTerm_AST;
			if ( (null != counterTerm_AST) && (null != counterTerm_AST.getFirstChild()) )
				currentAST.child = counterTerm_AST.getFirstChild();
			else
				currentAST.child = counterTerm_AST;
			currentAST.advanceChildToEnd();
		}
		returnAST = counterTerm_AST;
	}
	
	/// <summary>
	/// Same shape as counterTerm, but with the PatternTerm keyword and a pattern block, giving
	/// PATTERN_TERM(name, PT_BLOCK).
	/// </summary>
	public void patternTerm() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST patternTerm_AST = null;
		antlr.collections.AST n_AST = null;
		antlr.collections.AST pt_AST = null;
		
		match(LITERAL_PatternTerm);
		identifier();
		if (0==inputState.guessing)
		{
			n_AST = (antlr.collections.AST)returnAST;
		}
		pt_block();
		if (0==inputState.guessing)
		{
			pt_AST = (antlr.collections.AST)returnAST;
		}
		if ( 0==inputState.guessing ) 
		{
			patternTerm_AST = currentAST.root;
			patternTerm_AST = (antlr.collections.AST) astFactory.make( (new antlr.collections.impl.ASTArray(3)).add(astFactory.create(PATTERN_TERM,"PATTERN_TERM")).add(n_AST).add(pt_AST));
			currentAST.root = patternTerm_AST;
			if ( (null != patternTerm_AST) && (null != patternTerm_AST.getFirstChild()) )
				currentAST.child = patternTerm_AST.getFirstChild();
			else
				currentAST.child = patternTerm_AST;
			currentAST.advanceChildToEnd();
		}
		returnAST = patternTerm_AST;
	}
	
	/// <summary>
	/// Parses DefaultAction [=] (actions) [;] into DEFAULT_ACTION(ACTION_LIST). Example:
	/// DefaultAction = (Trigger); and DefaultAction (Trigger) produce the same tree.
	/// </summary>
	public void defaultAction() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST defaultAction_AST = null;
		antlr.collections.AST al_AST = null;
		
		match(LITERAL_DefaultAction);
		// Anything other than '=' or '(' throws here, because actionList must start with '('.
		switch ( LA(1) )
		{
		case EQUAL:
		{
			match(EQUAL);
			break;
		}
		case LPAREN:
		{
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		actionList();
		if (0==inputState.guessing)
		{
			al_AST = (antlr.collections.AST)returnAST;
		}
		{
            // Without a semicolon, the next token must be a keyword that can start another term, a
            // State, or ENTRY. This list must follow the order enforced by
            // triggerSequencerDefinition, or a legal next clause would be rejected.
            switch (LA(1))
            {
                case SEMI:
                    {
                        match(SEMI);
                        break;
                    }
                case LITERAL_DefaultAction:
                case LITERAL_TriggerPosition:
                case LITERAL_CounterTerm:
                case LITERAL_PatternTerm:
                case LITERAL_State:
                case LITERAL_ENTRY:
                    {
                        break;
                    }
                default:
                    {
                        throw new NoViableAltException(LT(1), getFilename());
                    }
            }
		}
		if ( 0==inputState.guessing ) 
		{
			defaultAction_AST = currentAST.root;
			defaultAction_AST = (antlr.collections.AST) astFactory.make( (new antlr.collections.impl.ASTArray(2)).add(astFactory.create(DEFAULT_ACTION,"DEFAULT_ACTION")).add(al_AST));
			currentAST.root = defaultAction_AST;
			if ( (null != defaultAction_AST) && (null != defaultAction_AST.getFirstChild()) )
				currentAST.child = defaultAction_AST.getFirstChild();
			else
				currentAST.child = defaultAction_AST;
			currentAST.advanceChildToEnd();
		}
		returnAST = defaultAction_AST;
	}
	
	/// <summary>
	/// Parses TriggerPosition [=] INTEGER [;] into TRIGGER_POSITION(INTEGER). The number is kept
	/// only as the token's text, and no range check happens here.
	/// </summary>
	public void triggerPosition() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST triggerPosition_AST = null;
		antlr.Token  i = null;
		antlr.collections.AST i_AST = null;
		
		match(LITERAL_TriggerPosition);
		switch ( LA(1) )
		{
		case EQUAL:
		{
			match(EQUAL);
			break;
		}
		case INTEGER:
		{
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		// The INTEGER token is captured before match consumes it, so its node can be placed under
		// TRIGGER_POSITION.
		i = LT(1);
		i_AST = (antlr.collections.AST)astFactory.create(i);
		match(INTEGER);
		{
            // The semicolon rule is the same as in defaultAction: either ';' or the keyword that
            // starts the next clause.
            switch (LA(1))
            {
                case SEMI:
                    {
                        match(SEMI);
                        break;
                    }
                case LITERAL_DefaultAction:
                case LITERAL_TriggerPosition:
                case LITERAL_CounterTerm:
                case LITERAL_PatternTerm:
                case LITERAL_State:
                case LITERAL_ENTRY:
                    {
                        break;
                    }
                default:
                    {
                        throw new NoViableAltException(LT(1), getFilename());
                    }
            }
		}
		if ( 0==inputState.guessing ) 
		{
			triggerPosition_AST = currentAST.root;
			triggerPosition_AST = (antlr.collections.AST) astFactory.make( (new antlr.collections.impl.ASTArray(2)).add(astFactory.create(TRIGGER_POSITION,"TRIGGER_POSITION")).add(i_AST));
			currentAST.root = triggerPosition_AST;
			if ( (null != triggerPosition_AST) && (null != triggerPosition_AST.getFirstChild()) )
				currentAST.child = triggerPosition_AST.getFirstChild();
			else
				currentAST.child = triggerPosition_AST;
			currentAST.advanceChildToEnd();
		}
		returnAST = triggerPosition_AST;
	}
	
	/// <summary>
	/// Parses '(' [action] (',' action)* ')' and returns the '(' node, retyped to ACTION_LIST, with
	/// one child per action. Example: (Trigger, ExtTriggerOut) gives ACTION_LIST with two children,
	/// and () gives an ACTION_LIST with no children.
	/// </summary>
	public void actionList() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST actionList_AST = null;
		antlr.Token  lp = null;
		antlr.collections.AST lp_AST = null;
		
		lp = LT(1);
		lp_AST = (antlr.collections.AST)astFactory.create(lp);
		// makeASTRoot runs before match so that the parenthesis token itself becomes the root.
		// setType then changes only its type and keeps the token's text.
		astFactory.makeASTRoot(currentAST, lp_AST);
		match(LPAREN);
		if ( 0==inputState.guessing )
		{
			lp_AST.setType(ACTION_LIST);
		}
		{
            // Labels 70 to 73 are action token types written as numbers. They must stay equal to
            // the matching cases in action().
            switch (LA(1))
            {
                case LITERAL_Trigger:
                case LITERAL_ExtTriggerOut:
                case LITERAL_StoreUpstream:
                case LITERAL_StoreDownstream:
                case 70:
                case 71:
                case 72:
                case 73:
                case LITERAL_DefaultAction:
                    {
                        action();
                        if (0 == inputState.guessing)
                        {
                            astFactory.addASTChild(currentAST, returnAST);
                        }
                        break;
                    }
                case RPAREN:
                case COMMA:
                    {
                        break;
                    }
                default:
                    {
                        throw new NoViableAltException(LT(1), getFilename());
                    }
            }
		}
        {
            // ( ... )*
            for (;;)
            {
                // Each further action must be preceded by a comma. The loop stops at the first
                // token that is not a comma and then requires ')'.
                if ((LA(1) == COMMA))
                {
                    match(COMMA);
                    action();
                    if (0 == inputState.guessing)
                    {
                        astFactory.addASTChild(currentAST, returnAST);
                    }
                }
                else
                {
                    break;
                }
                
            }
        }    // ( ... )*
		match(RPAREN);
		actionList_AST = currentAST.root;
		returnAST = actionList_AST;
	}
	
	/// <summary>
	/// Parses '{' relation [';'] '}'. The '{' node, retyped to CT_BLOCK, is the root, and the
	/// single CT_RELATION is its only child.
	/// </summary>
	public void ct_block() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST ct_block_AST = null;
		antlr.Token  lc = null;
		antlr.collections.AST lc_AST = null;
		
		lc = LT(1);
		lc_AST = (antlr.collections.AST)astFactory.create(lc);
		astFactory.makeASTRoot(currentAST, lc_AST);
		match(LCURLY);
		if ( 0==inputState.guessing )
		{
			lc_AST.setType(CT_BLOCK);
		}
		ct_relation();
		if (0==inputState.guessing)
		{
			astFactory.addASTChild(currentAST, returnAST);
		}
		{
            switch (LA(1))
            {
                case SEMI:
                    {
                        match(SEMI);
                        break;
                    }
                case RCURLY:
                    {
                        break;
                    }
                default:
                    {
                        throw new NoViableAltException(LT(1), getFilename());
                    }
            }
		}
		match(RCURLY);
		ct_block_AST = currentAST.root;
		returnAST = ct_block_AST;
	}
	
	/// <summary>
	/// Parses a counter, a comparison operator and an INTEGER literal into CT_RELATION(counter,
	/// operator, value). Only a counter may appear on the left and only an integer literal on the
	/// right. The operator node keeps its own token type, so a consumer tells &lt; from &lt;= by
	/// type.
	/// </summary>
	public void ct_relation() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST ct_relation_AST = null;
		antlr.collections.AST l_AST = null;
		antlr.collections.AST o_AST = null;
		antlr.Token  r = null;
		antlr.collections.AST r_AST = null;
		
		counter_name();
		if (0==inputState.guessing)
		{
			l_AST = (antlr.collections.AST)returnAST;
		}
		ct_operator();
		if (0==inputState.guessing)
		{
			o_AST = (antlr.collections.AST)returnAST;
		}
		// The right-hand INTEGER token is captured before match consumes it, as in
		// triggerPosition.
		r = LT(1);
		r_AST = (antlr.collections.AST)astFactory.create(r);
		match(INTEGER);
		if ( 0==inputState.guessing ) 
		{
			ct_relation_AST = currentAST.root;
			ct_relation_AST = (antlr.collections.AST) astFactory.make( (new antlr.collections.impl.ASTArray(4)).add(astFactory.create(CT_RELATION,"CT_RELATION")).add(l_AST).add(o_AST).add(r_AST));
			currentAST.root = ct_relation_AST;
			if ( (null != ct_relation_AST) && (null != ct_relation_AST.getFirstChild()) )
				currentAST.child = ct_relation_AST.getFirstChild();
			else
				currentAST.child = ct_relation_AST;
			currentAST.advanceChildToEnd();
		}
		returnAST = ct_relation_AST;
	}
	
	/// <summary>
	/// Accepts token type 52 or 53 as a leaf node. These types have no named constant in this
	/// class, so the literals must be updated by hand if the token types are renumbered.
	/// </summary>
	public void counter_name() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST counter_name_AST = null;
		
		switch ( LA(1) )
		{
		case 52:
		{
			antlr.collections.AST tmp43_AST = null;
			tmp43_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp43_AST);
			match(52);
			if ( 0==inputState.guessing ) 
			{
				counter_name_AST = currentAST.root;
			}
			break;
		}
		case 53:
		{
			antlr.collections.AST tmp44_AST = null;
			tmp44_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp44_AST);
			match(53);
			if ( 0==inputState.guessing ) 
			{
				counter_name_AST = currentAST.root;
			}
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		returnAST = counter_name_AST;
	}
	
	/// <summary>
	/// Accepts one of the six comparison tokens, EQUAL through GTE, and returns it as a leaf that
	/// keeps its own token type. Any other token throws.
	/// </summary>
	public void ct_operator() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST ct_operator_AST = null;
		
		switch ( LA(1) )
		{
		case EQUAL:
		{
			antlr.collections.AST tmp46_AST = null;
			tmp46_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp46_AST);
			match(EQUAL);
			if ( 0==inputState.guessing ) 
			{
				ct_operator_AST = currentAST.root;
			}
			break;
		}
		case NOT_EQUAL:
		{
			antlr.collections.AST tmp47_AST = null;
			tmp47_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp47_AST);
			match(NOT_EQUAL);
			if ( 0==inputState.guessing ) 
			{
				ct_operator_AST = currentAST.root;
			}
			break;
		}
		case LTHAN:
		{
			antlr.collections.AST tmp48_AST = null;
			tmp48_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp48_AST);
			match(LTHAN);
			if ( 0==inputState.guessing ) 
			{
				ct_operator_AST = currentAST.root;
			}
			break;
		}
		case LTE:
		{
			antlr.collections.AST tmp49_AST = null;
			tmp49_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp49_AST);
			match(LTE);
			if ( 0==inputState.guessing ) 
			{
				ct_operator_AST = currentAST.root;
			}
			break;
		}
		case GTHAN:
		{
			antlr.collections.AST tmp50_AST = null;
			tmp50_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp50_AST);
			match(GTHAN);
			if ( 0==inputState.guessing ) 
			{
				ct_operator_AST = currentAST.root;
			}
			break;
		}
		case GTE:
		{
			antlr.collections.AST tmp51_AST = null;
			tmp51_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp51_AST);
			match(GTE);
			if ( 0==inputState.guessing ) 
			{
				ct_operator_AST = currentAST.root;
			}
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		returnAST = ct_operator_AST;
	}
	
	/// <summary>
	/// Parses '{' [dynamic source] [type 56 marker] pattern [';'] '}', with the '{' node retyped to
	/// PT_BLOCK. The children follow that order. Both leading parts are optional, so a block has
	/// one, two or three children. Example: a block holding only an identifier yields
	/// PT_BLOCK(PT_DEFINITION).
	/// </summary>
	public void pt_block() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST pt_block_AST = null;
		antlr.Token  lc = null;
		antlr.collections.AST lc_AST = null;
		
		lc = LT(1);
		lc_AST = (antlr.collections.AST)astFactory.create(lc);
		astFactory.makeASTRoot(currentAST, lc_AST);
		match(LCURLY);
		if ( 0==inputState.guessing )
		{
			lc_AST.setType(PT_BLOCK);
		}
		{
		// The first switch decides only whether a DynamicPatternSource clause is present. IDENT,
		// STRING_IDENT and type 56 are the tokens that may begin the rest of the block.
		switch ( LA(1) )
		{
		case LITERAL_DynamicPatternSource:
		{
			dynPattern_expression();
			if (0==inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			break;
		}
		case IDENT:
		case STRING_IDENT:
		case 56:
		{
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		}
		{
		// The second switch checks for the type 56 marker. An identifier here means there is no
		// marker, and parsing goes straight to pt_definition.
		switch ( LA(1) )
		{
		case IDENT:
		{
			break;
		}
		case STRING_IDENT:
		{
			break;
		}
		case 56:
		{
			laneZeroPattern();
			if (0==inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		}
		// Required: every pattern block ends with exactly one pattern identifier, wrapped as
		// PT_DEFINITION.
		pt_definition();
		if (0==inputState.guessing)
		{
			astFactory.addASTChild(currentAST, returnAST);
		}
		{
            switch (LA(1))
            {
                case SEMI:
                    {
                        match(SEMI);
                        break;
                    }
                case RCURLY:
                    {
                        break;
                    }
                default:
                    {
                        throw new NoViableAltException(LT(1), getFilename());
                    }
            }
		}
		match(RCURLY);
		pt_block_AST = currentAST.root;
		returnAST = pt_block_AST;
	}
	
	/// <summary>
	/// Pass-through rule: it returns the SET_DYNAMIC_SOURCE tree from setDynamicSource without an
	/// extra wrapper.
	/// </summary>
	public void dynPattern_expression() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST dynPattern_expression_AST = null;
		
		setDynamicSource();
		if (0==inputState.guessing)
		{
			astFactory.addASTChild(currentAST, returnAST);
		}
		dynPattern_expression_AST = currentAST.root;
		returnAST = dynPattern_expression_AST;
	}
	
	/// <summary>
	/// Consumes one token of type 56 and puts an imaginary LANE_ZERO_PATTERN leaf in its place. The
	/// tree records only that the marker was present, not the token itself.
	/// </summary>
	public void laneZeroPattern() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST laneZeroPattern_AST = null;
		
		match(56);
		if ( 0==inputState.guessing ) 
		{
			laneZeroPattern_AST = currentAST.root;
			laneZeroPattern_AST = (antlr.collections.AST) astFactory.make( (new antlr.collections.impl.ASTArray(1)).add(astFactory.create(LANE_ZERO_PATTERN,"LANE_ZERO_PATTERN")));
			currentAST.root = laneZeroPattern_AST;
			if ( (null != laneZeroPattern_AST) && (null != laneZeroPattern_AST.getFirstChild()) )
				currentAST.child = laneZeroPattern_AST.getFirstChild();
			else
				currentAST.child = laneZeroPattern_AST;
			currentAST.advanceChildToEnd();
		}
		returnAST = laneZeroPattern_AST;
	}
	
	/// <summary>
	/// Wraps one identifier as PT_DEFINITION(identifier), so the pattern name has a fixed node type
	/// no matter which identifier token spelled it.
	/// </summary>
	public void pt_definition() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST pt_definition_AST = null;
		antlr.collections.AST t_AST = null;
		
		identifier();
		if (0==inputState.guessing)
		{
			t_AST = (antlr.collections.AST)returnAST;
		}
		if ( 0==inputState.guessing ) 
		{
			pt_definition_AST = currentAST.root;
			pt_definition_AST = (antlr.collections.AST) astFactory.make( (new antlr.collections.impl.ASTArray(2)).add(astFactory.create(PT_DEFINITION,"PT_DEFINITION")).add(t_AST));
			currentAST.root = pt_definition_AST;
			if ( (null != pt_definition_AST) && (null != pt_definition_AST.getFirstChild()) )
				currentAST.child = pt_definition_AST.getFirstChild();
			else
				currentAST.child = pt_definition_AST;
			currentAST.advanceChildToEnd();
		}
		returnAST = pt_definition_AST;
	}
	
	/// <summary>
	/// Parses DynamicPatternSource [=] identifier into SET_DYNAMIC_SOURCE(identifier). Whether '='
	/// was written does not show in the tree.
	/// </summary>
	public void setDynamicSource() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST setDynamicSource_AST = null;
		antlr.collections.AST src_AST = null;
		
		match(LITERAL_DynamicPatternSource);
		switch ( LA(1) )
		{
		case EQUAL:
		{
			astFactory.create(LT(1));
			match(EQUAL);
			break;
		}
		case IDENT:
		case STRING_IDENT:
		{
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		identifier();
		if (0==inputState.guessing)
		{
			src_AST = (antlr.collections.AST)returnAST;
		}
		if ( 0==inputState.guessing ) 
		{
			setDynamicSource_AST = currentAST.root;
			setDynamicSource_AST = (antlr.collections.AST) astFactory.make( (new antlr.collections.impl.ASTArray(2)).add(astFactory.create(SET_DYNAMIC_SOURCE,"SET_DYNAMIC_SOURCE")).add(src_AST));
			currentAST.root = setDynamicSource_AST;
			if ( (null != setDynamicSource_AST) && (null != setDynamicSource_AST.getFirstChild()) )
				currentAST.child = setDynamicSource_AST.getFirstChild();
			else
				currentAST.child = setDynamicSource_AST;
			currentAST.advanceChildToEnd();
		}
		returnAST = setDynamicSource_AST;
	}
	
	/// <summary>
	/// Parses '{' transitions '}', with the '{' node retyped to STATE_BLOCK and the IF, ELIF and
	/// ELSE subtrees as its children in source order. A block cannot be empty, because
	/// transitionDefinition requires both IF and ELSE.
	/// </summary>
	public void state_block() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST state_block_AST = null;
		antlr.Token  lc = null;
		antlr.collections.AST lc_AST = null;
		
		lc = LT(1);
		lc_AST = (antlr.collections.AST)astFactory.create(lc);
		astFactory.makeASTRoot(currentAST, lc_AST);
		match(LCURLY);
		if ( 0==inputState.guessing )
		{
			lc_AST.setType(STATE_BLOCK);
		}
		transitionDefinition();
		if (0==inputState.guessing)
		{
			astFactory.addASTChild(currentAST, returnAST);
		}
		match(RCURLY);
		state_block_AST = currentAST.root;
		returnAST = state_block_AST;
	}
	
	/// <summary>
	/// Parses one IF, any number of ELIF, then exactly one ELSE, and returns them as a flat sibling
	/// list. Example: IF, ELIF, ELIF, ELSE yields four siblings. If ELSE is left out, match throws
	/// in elseTransition.
	/// </summary>
	public void transitionDefinition() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST transitionDefinition_AST = null;
		
		ifTransition();
		if (0==inputState.guessing)
		{
			astFactory.addASTChild(currentAST, returnAST);
		}
		{ // ( ... )*
			for (;;)
			{
				// Only ELIF continues the loop. Any other token falls through to the required
				// ELSE.
				if ((LA(1) == LITERAL_ELIF))
				{
					elseIfTransition();
					if (0==inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
				}
				else
				{
					break;
				}
				
			}
		}    // ( ... )*
		elseTransition();
		if (0 == inputState.guessing)
		{
			astFactory.addASTChild(currentAST, returnAST);
		}
		transitionDefinition_AST = currentAST.root;
		returnAST = transitionDefinition_AST;
	}
	
	/// <summary>
	/// The IF token becomes the root and the TRANSITION tree its only child, giving
	/// IF(TRANSITION(...)). The node is created before match because LT(1) must still be the IF
	/// token at that point.
	/// </summary>
	public void ifTransition() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST ifTransition_AST = null;
		antlr.collections.AST if_AST = null;
		
		if_AST = (antlr.collections.AST)astFactory.create(LT(1));
		astFactory.makeASTRoot(currentAST, if_AST);
		match(LITERAL_IF);
		transitionExpression();
		if (0==inputState.guessing)
		{
			astFactory.addASTChild(currentAST, returnAST);
		}
		ifTransition_AST = currentAST.root;
		returnAST = ifTransition_AST;
	}
	
	/// <summary>
	/// Same shape as ifTransition, with ELIF as the root.
	/// </summary>
	public void elseIfTransition() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST elseIfTransition_AST = null;
		antlr.collections.AST elif_AST = null;
		
		elif_AST = (antlr.collections.AST)astFactory.create(LT(1));
		astFactory.makeASTRoot(currentAST, elif_AST);
		match(LITERAL_ELIF);
		transitionExpression();
		if (0==inputState.guessing)
		{
			astFactory.addASTChild(currentAST, returnAST);
		}
		elseIfTransition_AST = currentAST.root;
		returnAST = elseIfTransition_AST;
	}
	
	/// <summary>
	/// Parses ELSE [(actions)] GOTO state with ELSE as the root. Unlike IF and ELIF there is no
	/// condition list and no TRANSITION wrapper: the optional ACTION_LIST and the target identifier
	/// are direct children, and GOTO leaves no node. Example: ELSE GOTO s gives ELSE(s), and ELSE
	/// (Trigger) GOTO s gives ELSE(ACTION_LIST(Trigger), s).
	/// </summary>
	public void elseTransition() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST elseTransition_AST = null;
		antlr.collections.AST else_AST = null;
		
		else_AST = (antlr.collections.AST)astFactory.create(LT(1));
		astFactory.makeASTRoot(currentAST, else_AST);
		match(LITERAL_ELSE);
		switch ( LA(1) )
		{
		case LPAREN:
		{
			actionList();
			if (0==inputState.guessing)
			{
				astFactory.addASTChild(currentAST, returnAST);
			}
			break;
		}
		case LITERAL_GOTO:
		{
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		// GOTO is required whether or not an action list came first; the target state name follows
		// it.
		match(LITERAL_GOTO);
		identifier();
		if (0==inputState.guessing)
		{
			astFactory.addASTChild(currentAST, returnAST);
		}
		elseTransition_AST = currentAST.root;
		returnAST = elseTransition_AST;
	}
	
	/// <summary>
	/// Parses conditions THEN [(actions)] GOTO state into TRANSITION(CONDITION_LIST(conditions),
	/// ACTION_LIST, state). THEN and GOTO are required keywords and leave no node. If no action
	/// list is written, al_AST stays null.
	/// </summary>
	public void transitionExpression() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST transitionExpression_AST = null;
		antlr.collections.AST cl_AST = null;
		antlr.collections.AST al_AST = null;
		antlr.collections.AST state_AST = null;
		
		conditionList();
		if (0==inputState.guessing)
		{
			cl_AST = (antlr.collections.AST)returnAST;
		}
		match(LITERAL_THEN);
		switch ( LA(1) )
		{
		case LPAREN:
		{
			actionList();
			if (0==inputState.guessing)
			{
				al_AST = (antlr.collections.AST)returnAST;
			}
			break;
		}
		case LITERAL_GOTO:
		{
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		match(LITERAL_GOTO);
		identifier();
		if (0==inputState.guessing)
		{
			state_AST = (antlr.collections.AST)returnAST;
		}
		if ( 0==inputState.guessing ) 
		{
			transitionExpression_AST = currentAST.root;
			// Nested make: the inner call builds CONDITION_LIST over cl_AST, which heads the
			// sibling chain of condition expressions. The outer call places that list first under
			// TRANSITION, then the actions, then the target state.
			transitionExpression_AST = (antlr.collections.AST)astFactory.make( (new antlr.collections.impl.ASTArray(4)).add(astFactory.create(TRANSITION,"TRANSITION")).add((antlr.collections.AST)astFactory.make( (new antlr.collections.impl.ASTArray(2)).add(astFactory.create(CONDITION_LIST,"CONDITION_LIST")).add(cl_AST))).add(al_AST).add(state_AST));
			currentAST.root = transitionExpression_AST;
			if ( (null != transitionExpression_AST) && (null != transitionExpression_AST.getFirstChild()) )
				currentAST.child = transitionExpression_AST.getFirstChild();
			else
				currentAST.child = transitionExpression_AST;
			currentAST.advanceChildToEnd();
		}
		returnAST = transitionExpression_AST;
	}
	
	/// <summary>
	/// Parses one or more condition expressions and returns them as siblings with no root.
	/// transitionExpression adds the CONDITION_LIST wrapper.
	/// </summary>
	public void conditionList() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST conditionList_AST = null;
		
		{ // ( ... )+
			// _cnt84 counts completed iterations. An exit before the first condition throws
			// NoViableAltException, while later exits are normal. Example: if the token after IF
			// is not in tokenSet_1_, the count is still zero and the rule throws.
			int _cnt84=0;
			for (;;)
			{
				// tokenSet_1_ is the set of tokens that may start a conditionExpression. It must
				// agree with the cases accepted in that method.
				if ((tokenSet_1_.member(LA(1))))
				{
					conditionExpression();
					if (0==inputState.guessing)
					{
						astFactory.addASTChild(currentAST, returnAST);
					}
				}
				else
				{
					if (_cnt84 >= 1) { break; } else { throw new NoViableAltException(LT(1), getFilename()); }
				}
				
				_cnt84++;
			}
		}    // ( ... )+
		conditionList_AST = currentAST.root;
		returnAST = conditionList_AST;
	}
	
	/// <summary>
	/// Parses an optional AND or OR, an optional NOT, and a condition-term name. It builds
	/// CONDITION_EXPRESSION with those nodes as children in that order, up to three of them. At
	/// most one of AND and OR can appear, and the modifier tokens are retyped to MODIFIER_AND,
	/// MODIFIER_OR and MODIFIER_NOT. Example: OR NOT x gives CONDITION_EXPRESSION(MODIFIER_OR,
	/// MODIFIER_NOT, CONDITION_TERM_REF x).
	/// </summary>
	public void conditionExpression() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST conditionExpression_AST = null;
		antlr.Token  an = null;
		antlr.collections.AST an_AST = null;
		antlr.Token  or = null;
		antlr.collections.AST or_AST = null;
		antlr.Token  not = null;
		antlr.collections.AST not_AST = null;
		antlr.collections.AST id_AST = null;
		
		{
		// First switch: the connective. An expression that begins with an identifier or NOT has
		// neither, and the AND and OR locals stay null.
		switch ( LA(1) )
		{
		case LITERAL_AND:
		{
			an = LT(1);
			an_AST = (antlr.collections.AST)astFactory.create(an);
			match(LITERAL_AND);
			if ( 0==inputState.guessing )
			{
				an_AST.setType(MODIFIER_AND);
			}
			break;
		}
		case LITERAL_OR:
		{
			or = LT(1);
			or_AST = (antlr.collections.AST)astFactory.create(or);
			match(LITERAL_OR);
			if ( 0==inputState.guessing )
			{
				or_AST.setType(MODIFIER_OR);
			}
			break;
		}
		case IDENT:
		case STRING_IDENT:
		case LITERAL_NOT:
		{
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		}
		{
		// Second switch: the optional NOT. After it, only an IDENT or STRING_IDENT may follow.
		switch ( LA(1) )
		{
		case IDENT:
		{
			break;
		}
		case STRING_IDENT:
		{
			break;
		}
		case LITERAL_NOT:
		{
			not = LT(1);
			not_AST = (antlr.collections.AST)astFactory.create(not);
			match(LITERAL_NOT);
			if ( 0==inputState.guessing )
			{
				not_AST.setType(MODIFIER_NOT);
			}
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		}
		identifier();
		if (0==inputState.guessing)
		{
			id_AST = (antlr.collections.AST)returnAST;
		}
		if ( 0==inputState.guessing ) 
		{
			// Retypes the identifier node to CONDITION_TERM_REF and keeps its text, so consumers
			// recognise the reference by type whether it was written as IDENT or STRING_IDENT.
			id_AST.setType(CONDITION_TERM_REF);
		}
		conditionExpression_AST = currentAST.root;
		conditionExpression_AST = (antlr.collections.AST) astFactory.make( (new antlr.collections.impl.ASTArray(5)).add(astFactory.create(CONDITION_EXPRESSION,"CONDITION_EXPRESSION")).add(an_AST).add(or_AST).add(not_AST).add(id_AST));
		currentAST.root = conditionExpression_AST;
		if ( (null != conditionExpression_AST) && (null != conditionExpression_AST.getFirstChild()) )
			currentAST.child = conditionExpression_AST.getFirstChild();
		else
			currentAST.child = conditionExpression_AST;
		currentAST.advanceChildToEnd();
		returnAST = conditionExpression_AST;
	}
	
	/// <summary>
	/// Accepts one of nine action tokens and returns it as a leaf that keeps its own token type, so
	/// a consumer tells actions apart by type. The DefaultAction keyword, which also starts a
	/// DefaultAction term, is accepted here as an action.
	/// </summary>
	public void action() //throws RecognitionException, TokenStreamException
	{
		returnAST = null;
		ASTPair currentAST = new ASTPair();
		antlr.collections.AST action_AST = null;
		
		switch ( LA(1) )
		{
		case LITERAL_Trigger:
		{
			antlr.collections.AST tmp67_AST = null;
			tmp67_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp67_AST);
			match(LITERAL_Trigger);
			if ( 0==inputState.guessing ) 
			{
				action_AST = currentAST.root;
			}
			break;
		}
		case LITERAL_ExtTriggerOut:
		{
			antlr.collections.AST tmp68_AST = null;
			tmp68_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp68_AST);
			match(LITERAL_ExtTriggerOut);
			if ( 0==inputState.guessing ) 
			{
				action_AST = currentAST.root;
			}
			break;
		}
		case LITERAL_StoreUpstream:
		{
			antlr.collections.AST tmp69_AST = null;
			tmp69_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp69_AST);
			match(LITERAL_StoreUpstream);
			if ( 0==inputState.guessing ) 
			{
				action_AST = currentAST.root;
			}
			break;
		}
		case LITERAL_StoreDownstream:
		{
			antlr.collections.AST tmp70_AST = null;
			tmp70_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp70_AST);
			match(LITERAL_StoreDownstream);
			if ( 0==inputState.guessing ) 
			{
				action_AST = currentAST.root;
			}
			break;
		}
		// Types 70 to 73 have no named constant. Keep them in step with the matching labels in
		// actionList, or an action accepted there would throw here.
		case 70:
		{
			antlr.collections.AST tmp71_AST = null;
			tmp71_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp71_AST);
			match(70);
			if ( 0==inputState.guessing ) 
			{
				action_AST = currentAST.root;
			}
			break;
		}
		case 71:
		{
			antlr.collections.AST tmp72_AST = null;
			tmp72_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp72_AST);
			match(71);
			if ( 0==inputState.guessing ) 
			{
				action_AST = currentAST.root;
			}
			break;
		}
		case 72:
		{
			antlr.collections.AST tmp73_AST = null;
			tmp73_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp73_AST);
			match(72);
			if ( 0==inputState.guessing ) 
			{
				action_AST = currentAST.root;
			}
			break;
		}
		case 73:
		{
			antlr.collections.AST tmp74_AST = null;
			tmp74_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp74_AST);
			match(73);
			if ( 0==inputState.guessing ) 
			{
				action_AST = currentAST.root;
			}
			break;
		}
		case LITERAL_DefaultAction:
		{
			antlr.collections.AST tmp75_AST = null;
			tmp75_AST = (antlr.collections.AST)astFactory.create(LT(1));
			astFactory.addASTChild(currentAST, tmp75_AST);
			match(LITERAL_DefaultAction);
			if ( 0==inputState.guessing ) 
			{
				action_AST = currentAST.root;
			}
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		}
		returnAST = action_AST;
	}
	
	
	/// <summary>
	/// Creates the default ASTFactory only if none is set yet, then applies the node-type limit to
	/// whichever factory is in use.
	/// </summary>
	private void initializeFactory()
	{
		if (astFactory == null) {
			astFactory = new ASTFactory();
		}
		initializeASTFactory( astFactory );
	}
	public static void initializeASTFactory( ASTFactory factory )
	{
		// 74 is the highest token type, LITERAL_ENTRY. This value must be raised if a token type
		// is added above it.
		factory.setMaxNodeType(74);
	}
	
	/// <summary>
	/// Display names indexed by token type: 75 entries for types 0 through 74. Entry n must name
	/// the constant whose value is n, because error messages look names up by type. Entries 0 and 2
	/// are placeholders for type numbers that are not used.
	/// </summary>
	public static readonly string[] tokenNames_ = new string[] {
												   "\"<0>\"",
												   "\"EOF\"",
												   "\"<2>\"",
												   "\"NULL_TREE_LOOKAHEAD\"",
												   "\"WS\"",
												   "\"EQUAL\"",
												   "\"NOT_EQUAL\"",
												   "\"LTHAN\"",
												   "\"LTE\"",
												   "\"GTHAN\"",
												   "\"GTE\"",
												   "\"LCURLY\"",
												   "\"RCURLY\"",
												   "\"LPAREN\"",
												   "\"RPAREN\"",
												   "\"SEMI\"",
												   "\"COMMA\"",
												   "\"COMMENT\"",
												   "\"IDENT\"",
												   "\"STRING_IDENT\"",
												   "\"INTEGER\"",
												   "\"FILE_HEADER\"",
												   "\"TEMPLATE_VARIABLE\"",
												   "\"DEFAULT_ACTION\"",
												   "\"TRIGGER_POSITION\"",
												   "\"COUNTER_TERM\"",
												   "\"CT_BLOCK\"",
												   "\"CT_RELATION\"",
												   "\"PATTERN_TERM\"",
                                                   "\"PT_BLOCK\"",
												   "\"PT_DEFINITION\"",
                                                   "\"SET_DYNAMIC_SOURCE\"",
                                                   "\"LANE_ZERO_PATTERN\"",
												   "\"STATE\"",
												   "\"STATE_BLOCK\"",
												   "\"TRANSITION\"",
												   "\"CONDITION_LIST\"",
												   "\"CONDITION_EXPRESSION\"",
												   "\"CONDITION_TERM_REF\"",
												   "\"MODIFIER_AND\"",
												   "\"MODIFIER_OR\"",
												   "\"MODIFIER_NOT\"",
												   "\"ACTION_LIST\"",
												   "\"ENTRY_STATE\"",
												   "\"TSVersion\"",
												   "\"Description\"",
												   "\"TemplateVariable\"",
												   "\"Counter\"",
												   "\"PatternType\"",
												   "\"DefaultAction\"",
												   "\"TriggerPosition\"",
												   "\"CounterTerm\"",
												   "\"C1\"",
												   "\"C2\"",
												   "\"PatternTerm\"",
                                                   "\"DynamicPatternSource\"",
                                                   "\"Lane0Pattern\"",
												   "\"State\"",
												   "\"IF\"",
												   "\"ELIF\"",
												   "\"ELSE\"",
												   "\"GOTO\"",
												   "\"THEN\"",
												   "\"AND\"",
												   "\"OR\"",
												   "\"NOT\"",
												   "\"Trigger\"",
												   "\"ExtTriggerOut\"",
												   "\"StoreUpstream\"",
												   "\"StoreDownstream\"",
												   "\"ResetC1\"",
												   "\"IncC1\"",
												   "\"ResetC2\"",
												   "\"IncC2\"",
												   "\"ENTRY\""
											   };
		
		/// <summary>
		/// Each long holds 64 membership bits, with bit n of the array standing for token type n.
		/// tokenSet_0_ is tested in triggerSequencerDefinition.
		/// </summary>
		static private long[] mk_tokenSet_0_()
		{
			long[] data = { 21955048183431168L, 0L};
			return data;
		}
		public static readonly BitSet tokenSet_0_ = new BitSet(mk_tokenSet_0_());
		/// <summary>
		/// The four words cover token types 0 to 255. tokenSet_1_ is tested in conditionList.
		/// </summary>
		static private long[] mk_tokenSet_1_()
		{
			long[] data = { -9223372036853989376L, 3L, 0L, 0L};
			return data;
		}
		public static readonly BitSet tokenSet_1_ = new BitSet(mk_tokenSet_1_());
		
}
}
