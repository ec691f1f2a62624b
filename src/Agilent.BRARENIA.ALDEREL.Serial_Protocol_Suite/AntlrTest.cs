/*
 * Runs trigger-sequence files through a generated lexer, a parser and then a tree parser that
 * builds a fresh TriggerSequencer. Each stage is timed and reported on the console. The tree
 * parser walks the same AST twice, first generating elements and then relations, and both passes
 * fill the sequencer held in treeParser.TriggerSequencer. When asked, the AST is shown in a modal
 * ANTLR debug window. Main sends every .trg file in one folder through the template variant, and
 * OutputFile writes a built sequencer's string representation to disk.
 */
using System;
using System.IO;
using System.Windows.Forms;
using antlr;
using antlr.collections;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
    /// <summary>
    /// This class provides a quick way to test the ANTLR generated Trigger Parers.
    /// You should use NUnit tests to do this in a complete test environment but this
    /// can allow a quick test outside C#.NET
    /// </summary>
    class AntlrTest
    {
        /// <summary>
        /// Returns the tree parser whose TriggerSequencer holds the built model. If opening, lexing
        /// or parsing throws, the outer catch swallows the exception and the method returns null. A
        /// RecognitionException during the tree passes is only printed, and the partly filled
        /// parser is still returned.
        /// </summary>
        private static TriggerSequencerTreeParser ParseFile(string fileName, bool showtree)
        {
            FileStream file = null;
            try
            {
                file = File.OpenRead(fileName);

                // The lexer reads straight from the stream, so the file stays open until the
                // finally block runs, which is after parsing and any dialog.
                TriggerSequencerLexer lexer = new TriggerSequencerLexer(file);
                TriggerSequencerParser parser = new TriggerSequencerParser(lexer);
                Console.WriteLine("Parsing...");
                DateTime start = DateTime.Now;
                // file() is the start rule; the tree it builds is read afterwards through
                // parser.getAST().
                parser.file();
                DateTime stop = DateTime.Now;
                TimeSpan duration = stop-start;
                Console.WriteLine("Parsing done ("+duration.TotalMilliseconds+" ms)");

                TriggerSequencerTreeParser treeParser = new TriggerSequencerTreeParser();
                // Both tree passes write into this sequencer, so it has to be assigned before
                // either generate call.
                treeParser.TriggerSequencer = new TriggerSequencer();
                try 
                {
                    Console.WriteLine("Generate Elements...");
                    start = DateTime.Now;
                    // Both passes start from the same root returned by getAST(): elements are
                    // generated first, then relations in a separate walk.
                    treeParser.generateElements(parser.getAST());
                    stop = DateTime.Now;
                    duration = stop-start;
                    Console.WriteLine("Generate Elements done ("+duration.TotalMilliseconds+" ms)");
                    Console.WriteLine("Generate Relations...");
                    start = DateTime.Now;
                    treeParser.generateRelations(parser.getAST());
                    stop = DateTime.Now;
                    duration = stop-start;
                    Console.WriteLine("Generate Relations done ("+duration.TotalMilliseconds+" ms)");
                }
                catch (RecognitionException e)
                {
                    Console.Error.WriteLine(e.Message);
                    Console.Error.WriteLine(e.StackTrace);
                }
               
				// Print the AST if required:
                if (showtree)
                {
                    // Turns on verbose node text using the parser's token names, so the viewer
                    // shows token names for each node.
                    BaseAST.setVerboseStringConversion(true, parser.getTokenNames());
                    ASTFactory factory = new ASTFactory();
                    // getAST() returns the first node of a sibling list, so a synthetic root of
                    // type 0 is made to hang every top-level node under a single node in the
                    // viewer.
                    AST r = factory.create(0,"AST ROOT");
                    r.setFirstChild(parser.getAST());
                    antlr.debug.misc.ASTFrame framer =
                        new antlr.debug.misc.ASTFrame("TriggerSequencer", r);
                    // ShowDialog blocks until the window is closed; in a console run
                    // Form.ActiveForm may be null, leaving the dialog without an owner.
                    framer.ShowDialog(Form.ActiveForm);
                }

                return treeParser;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (file != null)
                    file.Close();
            }
            return null;
        }

        /// <summary>
        /// Overwrites any existing file because append is false. Every exception is swallowed,
        /// including one from a null treeParser, and the writer is flushed and closed only if it
        /// was created.
        /// </summary>
        private static void OutputFile(TriggerSequencerTreeParser treeParser, string fileName)
        {
            StreamWriter writer = null;
            try
            {
                writer = new StreamWriter(fileName, false);
                Console.WriteLine("Generating output...");
                string output = treeParser.TriggerSequencer.ToStringRepresentation();
                writer.Write(output);
            } 
            catch (Exception)
            {}
            finally
            {
                if (writer != null)
                {
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Runs the same pipeline as ParseFile but also prints the parser's IsTemplateFile flag. It
        /// returns nothing, so the built sequencer is dropped once the method ends.
        /// </summary>
        private static void parseTriggerTemplateFile(string fileName, bool showtree)
        {
            FileStream file = null;
            try
            {
                file = File.OpenRead(fileName);

                TriggerSequencerLexer lexer = new TriggerSequencerLexer(file);
                TriggerSequencerParser parser = new TriggerSequencerParser(lexer);
                Console.WriteLine("Parsing...");
                DateTime start = DateTime.Now;
                parser.file();
                DateTime stop = DateTime.Now;
                TimeSpan duration = stop-start;
                Console.WriteLine("Parsing done ("+duration.TotalMilliseconds+" ms)");
                Console.WriteLine("File \"" + fileName + "\" IsTemplateFile: " + parser.IsTemplateFile);

                TriggerSequencerTreeParser treeParser = new TriggerSequencerTreeParser();
                treeParser.TriggerSequencer = new TriggerSequencer();
                try 
                {
                    Console.WriteLine("Generate Elements...");
                    start = DateTime.Now;
                    treeParser.generateElements(parser.getAST());
                    stop = DateTime.Now;
                    duration = stop-start;
                    Console.WriteLine("Generate Elements done ("+duration.TotalMilliseconds+" ms)");

                    Console.WriteLine("Generate Templated Elements...");
                    start = DateTime.Now;
                    stop = DateTime.Now;
                    duration = stop-start;
                    Console.WriteLine("Generate Templated Elements done ("+duration.TotalMilliseconds+" ms)");

                    Console.WriteLine("Generate Relations...");
                    start = DateTime.Now;
                    treeParser.generateRelations(parser.getAST());
                    stop = DateTime.Now;
                    duration = stop-start;
                    Console.WriteLine("Generate Relations done ("+duration.TotalMilliseconds+" ms)");
                }
                catch (RecognitionException e)
                {
                    Console.Error.WriteLine(e.Message);
                    Console.Error.WriteLine(e.StackTrace);
                }
               
				// Print the AST if required:
                if (showtree)
                {
                    BaseAST.setVerboseStringConversion(true, parser.getTokenNames());
                    ASTFactory factory = new ASTFactory();
                    AST r = factory.create(0,"AST ROOT");
                    r.setFirstChild(parser.getAST());
                    antlr.debug.misc.ASTFrame framer =
                        new antlr.debug.misc.ASTFrame("TriggerSequencer", r);
                    framer.ShowDialog(Form.ActiveForm);
                }

                // The finally block still closes the file after this return.
                return;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (file != null)
                    file.Close();
            }
        }


        /// <summary>
        /// Windows Forms dialogs such as the AST frame need the main thread in a single-threaded
        /// apartment.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string folder = "z:\\alderel-sw\\sw\\analyzer\\Serial Protocol Suite\\Analyzer GUI\\TriggerTest";
            // Only the top folder is searched, and a missing folder throws here, before any file
            // is processed.
            string[] files = Directory.GetFiles(folder, "*.trg");
            foreach( string f in files)
            {
                Console.WriteLine("--------------------------------------------");
                Console.WriteLine("Trying to parse file: "+f);                
                // Because exceptions are caught inside, one bad file does not stop the loop.
                // Passing true opens a modal tree window for every file, so the loop waits for the
                // user to close it before moving on.
                parseTriggerTemplateFile(f, true);
            }
        }
    }
}
