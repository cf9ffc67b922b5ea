/*
 * Compiles a C# script in memory the first time it is needed, then runs it by creating an instance
 * of the type DataXchangeScript and invoking its Process method with a string dictionary.
 * CompiledResult caches that one compilation, so Validation and ScriptExecute share it, and
 * ScriptExecute reuses a single script instance across calls. Each run goes on its own
 * long-running task and is bounded by the timeout, in seconds, given to the constructor. Dispose
 * drops the cached compilation.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.CSharp;

namespace Elleza.IXRORIO.Service.DXService.Communication.Script
{
    public class CSharpScriptCompiler : IDisposable
    {
        private readonly string m_script;
        private readonly ushort _timeout;
        private object m_oScriptInstance;
        private CompilerResults m_oCompiledResult;
        private bool m_bDisposed;


        /// <summary>
        /// Compiles on first read and keeps the result, errors included, so a script that fails to
        /// compile is not compiled again on later calls.
        /// </summary>
        private CompilerResults CompiledResult
        {
            get
            {
                if (m_oCompiledResult == null)
                {
                    m_oCompiledResult = GetCompiledResult();
                }

                return m_oCompiledResult;
            }
        }

        public CSharpScriptCompiler(string p_script, ushort secondsTimeout)
        {
            m_script = p_script;
            _timeout = secondsTimeout;
        }

        /// <summary>
        /// Returns true when the compilation has no errors and otherwise throws, so it never
        /// returns false. The thrown message numbers every entry of the collection, warnings
        /// included, e.g. "We found 2 errors in the script." followed by "1. text. Line:4." and "2.
        /// text. Line:9.".
        /// </summary>
        public bool Validation()
        {
            if (!CompiledResult.Errors.HasErrors)
            {
                return true;
            }

            CompilerError[] errors = CompiledResult.Errors.Cast<CompilerError>().ToArray();
            string message = $"We found {errors.Count()} errors in the script.{Environment.NewLine}";
            int counter = 1;

            foreach (var error in errors)
            {
                message += $"{counter++}. {error.ErrorText}. Line:{error.Line}.{Environment.NewLine}";
            }

            // Trim strips the newline left after the last entry.
            throw new Exception(message.Trim(Environment.NewLine.ToCharArray()));
        }

        private CompilerResults GetCompiledResult()
        {
            var codeProvider = new CSharpCodeProvider();

            var cp = new CompilerParameters();

            cp.ReferencedAssemblies.Add("mscorlib.dll");
            cp.ReferencedAssemblies.Add("System.dll");
            cp.ReferencedAssemblies.Add("System.Core.dll");
            cp.ReferencedAssemblies.Add("Microsoft.CSharp.dll");
            cp.ReferencedAssemblies.Add("log4net.dll");
            cp.ReferencedAssemblies.Add("System.Data.dll");
            cp.ReferencedAssemblies.Add("System.Xml.dll");
            cp.ReferencedAssemblies.Add("System.IO.dll");
            cp.ReferencedAssemblies.Add("System.Runtime.Serialization.dll");
            cp.ReferencedAssemblies.Add("System.Net.Http.dll");

            cp.GenerateExecutable = false;
            cp.GenerateInMemory = true;
            cp.CompilerOptions = "/optimize";
            // Mono keeps the facades (System.IO.dll, System.Runtime.dll ...) apart from the runtime
            // directory, where its compiler does not look for them.
            string sFacades = System.IO.Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), "Facades");
            if (System.IO.Directory.Exists(sFacades))
            {
                cp.CompilerOptions += " /lib:\"" + sFacades + "\"";
            }

            // The whole script is a single compilation unit, and with GenerateInMemory the
            // assembly is loaded into the current process.
            return codeProvider.CompileAssemblyFromSource(cp, m_script);
        }

        /// <summary>
        /// Compile errors surface as the exception from Validation before any instance is created.
        /// </summary>
        public Dictionary<string, string> ScriptExecute(Dictionary<string, string> vars)
        {
            if (!Validation())
            {
                return null;
            }


            var source = new CancellationTokenSource();
            var t = source.Token;

            try
            {
                if (m_oScriptInstance == null)
                {
                    // The type is looked up by this exact name with no namespace; CreateInstance
                    // returns null when no such type exists, and Run turns that into an exception.
                    m_oScriptInstance = CompiledResult.CompiledAssembly.CreateInstance("DataXchangeScript");
                }

                Thread runner = null;
                var task = Task<Dictionary<string, string>>.Factory.StartNew(() =>
                {
                    // Records the worker thread so the timeout branch can abort it.
                    runner = Thread.CurrentThread;
                    t.ThrowIfCancellationRequested();
                    return Run(vars, m_oScriptInstance);
                }, t, TaskCreationOptions.LongRunning, TaskScheduler.Default);
                // The timeout is converted to milliseconds, so 30 seconds waits 30000 ms; a
                // timeout of 0 fails at once unless the task has already finished.
                if (task.Wait(_timeout * 1000, t))
                {
                    return task.Result;
                }
                else
                {
                    // The script cannot watch the token, so a run that has begun is aborted on its own
                    // thread: none outlives its timeout and the next call does not share the instance
                    // with it.
                    source.Cancel();
                    runner?.Abort();
                    throw new TimeoutException("The Script timed out");
                }
            }
            catch (Exception ex)
            {
                // Every failure, timeouts included, is rethrown as a plain Exception with the same
                // message and the original as its inner exception; an exception thrown by the
                // script reaches here wrapped in an AggregateException from task.Result.
                throw new Exception(ex.Message, ex);
            }
        }

        private Dictionary<string, string> Run(Dictionary<string, string> vars, object script)
        {
            if (script == null)
            {
                throw new Exception("Could not create DataXchange script object");
            }

            Type mytype = script.GetType();
            object[] parameters = { vars };
            // Process must accept one argument that the dictionary can bind to; a return value of
            // any other type becomes null through the as cast.
            var invokeMember = mytype.InvokeMember("Process", BindingFlags.InvokeMethod, null, script, parameters) as Dictionary<string, string>;
            return invokeMember;
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed reference to the compilation is cleared, and calls after the first
        /// return at once.
        /// </summary>
        protected virtual void Dispose(bool p_bDisposing)
        {
            if (m_bDisposed)
            {
                return;
            }

            if (p_bDisposing)
            {
                if (m_oCompiledResult != null)
                {
                    m_oCompiledResult = null;
                }
            }

            m_bDisposed = true;
        }
    }
}
