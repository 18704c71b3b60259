/*
 * Interprets bytecode: Run starts one background thread per script, Execute walks the instructions
 * with a program counter, GetInstance creates and caches script classes for the run, and Call
 * reaches their attributed methods by reflection. One stack is shared by all class instances of a
 * run, so a value pushed by one call is the next call's argument. The main thread is used for
 * injection, error logging and the finish callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using MojoSharp.Compilator;
using MojoSharp.Utils;
using UnityEngine;
using Zenject;

namespace MojoSharp.Machine
{
    /// <summary>
    /// Runs compiled scripts, each on its own thread with its own stack; a call "Class.Method"
    /// creates the script class of that name (injected from the container on the main thread) and
    /// runs its method, which takes its arguments from the stack and pushes its result.
    /// </summary>
    public class VirtualMachine
    {
        /// <summary>
        /// Built once from every Class subtype and keyed by short type name; two subtypes with the
        /// same name make ToDictionary throw when the type initializes.
        /// </summary>
        private static readonly Dictionary<string, Type> Classes = ReflectionUtils.GetSubTypesOfType(typeof(Class))
            .ToDictionary(t => t.Name);

        private readonly Context.Context context;
        private readonly MainThreadHelper mainThread;
        private readonly DiContainer container;

        public float DeltaTime { get { return 0.01f; } }

        public VirtualMachine(Context.Context context, MainThreadHelper mainThread, DiContainer container)
        {
            this.context = context;
            this.mainThread = mainThread;
            this.container = container;
        }

        /// <summary>
        /// Starts the script on its own thread; onFinished runs on the main thread when it ends.
        /// </summary>
        public void Run(ByteCode code, Action onFinished)
        {
            // Called on the caller's thread before the new thread exists; the script thread waits
            // on the returned value before executing.
            int startFrame = ThreadUtils.ScriptStarted();
            var thread = new Thread(() =>
            {
                ThreadUtils.WaitForTurn(startFrame);
                try
                {
                    Execute(code, new Stack());
                }
                catch (Exception e)
                {
                    mainThread.Execute(() => Debug.LogError("Script error: " + e.Message));
                }
                // Reached on success and after a caught error alike, and ScriptEnded is called
                // only after the callback is handed to the main thread.
                mainThread.Execute(onFinished);
                ThreadUtils.ScriptEnded();
            });
            thread.IsBackground = true;
            thread.Start();
        }

        private void Execute(ByteCode code, Stack stack)
        {
            // One instance per class name for this run only; another run creates fresh ones.
            var instances = new Dictionary<string, Class>();
            var instructions = code.Instructions;
            // Running past the last instruction ends the script, and so does a jump whose target
            // is at or beyond Count.
            for (int pc = 0; pc < instructions.Count; pc++)
            {
                var instruction = instructions[pc];
                switch (instruction.Code)
                {
                    case OpCode.Push:
                        stack.Push(instruction.Value);
                        break;
                    case OpCode.Pop:
                        stack.Clear();
                        break;
                    case OpCode.Not:
                        stack.Push(!stack.PopBoolean());
                        break;
                    case OpCode.Jump:
                        // Minus one because the loop increments pc: Target 5 sets pc to 4, and the
                        // next iteration runs instruction 5.
                        pc = instruction.Target - 1;
                        break;
                    case OpCode.JumpIfFalse:
                        // The condition is popped whether or not the jump is taken.
                        if (!stack.PopBoolean())
                        {
                            pc = instruction.Target - 1;
                        }
                        break;
                    case OpCode.Call:
                        Call(GetInstance(instances, instruction.ClassName, stack), instruction.MethodName);
                        break;
                }
            }
        }

        private Class GetInstance(Dictionary<string, Class> instances, string className, Stack stack)
        {
            Class instance;
            if (!instances.TryGetValue(className, out instance))
            {
                Type type;
                if (!Classes.TryGetValue(className, out type))
                {
                    throw new InvalidOperationException("Unknown class " + className);
                }
                // The type needs a constructor taking (VirtualMachine, Stack, Context,
                // MainThreadHelper), as FreeRoute's does.
                instance = (Class)Activator.CreateInstance(type, this, stack, context, mainThread);
                bool injected = false;
                // Injection is posted to the main thread, and the script thread blocks on the
                // flag, so injected fields are set before the first method runs.
                mainThread.Execute(() =>
                {
                    container.Inject(instance);
                    injected = true;
                });
                ThreadUtils.WaitUntilTrue(ref injected, DeltaTime);
                instances[className] = instance;
            }
            return instance;
        }

        private static void Call(Class instance, string methodName)
        {
            MethodInfo method = instance.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance);
            // Only public instance methods carrying ClassMethodAttribute can be reached from
            // scripts.
            if (method == null || method.GetCustomAttribute<ClassMethodAttribute>() == null)
            {
                throw new InvalidOperationException("Unknown method " + instance.GetType().Name + "." + methodName);
            }
            // Invoked with no arguments; DoNotWrapExceptions makes the method's own exception
            // reach Run's catch, so its message is the one logged.
            method.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
