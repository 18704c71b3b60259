/*
 * Keeps an undo/redo history of ITMCommand objects in two stacks. Execute runs a command and
 * pushes it for undo. Undo reverts the top command and moves it to the redo stack, and Redo
 * re-executes it and moves it back; either does nothing when its stack is empty.
 */
using System.Collections;
using System.Collections.Generic;
using TMCommand;
using UnityEngine;

namespace TMCommand {

    public class CommandManager : MonoBehaviour{
        // This is the stack of commands that have been done
        private Stack<ITMCommand> undoStack = new Stack<ITMCommand>();
        // This is the stack of commands that have been undone.
        private Stack<ITMCommand> redoStack = new Stack<ITMCommand>();

        public void Undo()
        {
            if (undoStack.Count > 0)
            {
                ITMCommand ICommand = undoStack.Pop();
                ICommand.Undo();
                redoStack.Push(ICommand);
            }
        }

        public void Redo()
        {
            if (redoStack.Count > 0)
            {
                ITMCommand ICommand = redoStack.Pop();
                ICommand.Execute();
                undoStack.Push(ICommand);
            }
        }

        public void Execute(ITMCommand command)
        {
            command.Execute();
            undoStack.Push(command);
            // Running a new command discards the redo branch: each undone command is popped and
            // has Clear called on it.
            ClearStack(redoStack);
        }

        private void ClearStack(Stack<ITMCommand> stack)
        {
            while (stack.Count > 0)
            {
                stack.Pop().Clear();
            }
        }

    }

}
