/*
 * Navigates, queries and edits a protocol's step tree, where each Step points to its Parent and
 * carries an OrderNumber that ranks it among siblings of the same kind (protocol step or result
 * step). GetChildren is the central walker: it flattens a subtree depth-first in OrderNumber
 * order, and the searches, sibling lookups and PLC-anchor logic are built on the lists it fills.
 * Editing goes through AddStep, MoveAfter, MoveBefore and DeleteStep. These adjust OrderNumber and
 * Parent, then renumber the children of the old parent. MoveUp and MoveDown add rules for
 * Dispense, Area and KineticLoop steps on top of those primitives, and ask IRules whether a target
 * may take the step as a child.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain
{
   /// <summary>
   /// Sisters are steps of the same kind whose Parent has the same Id, or that all have no parent.
   /// OrderNumber ranks them, and moves and deletes renumber the group a step leaves so it runs 0,
   /// 1, 2 without gaps.
   /// </summary>
   public static class ProtocolExtensionMethods
   {
      /// <summary>
      /// Flattens the whole protocol-step tree depth-first and takes the final entry, which is the
      /// deepest last descendant of the last top-level step. An empty protocol gives null.
      /// </summary>
      public static ProtocolStep GetLastProtocolStep(this Protocol protocol)
      {
         var steps = new List<Step>();
         protocol.GetChildren(null, steps, true);
         return steps.LastOrDefault() as ProtocolStep;
      }

      /// <summary>
      /// True only when the id resolves to a ProtocolStep for which IsInsideKineticLoop holds and
      /// exactly one Dispense is among its sisters. Sisters include the step itself, so a Dispense
      /// passes when it is the only Dispense directly under its parent. Unknown ids, result steps
      /// and steps outside a loop give false.
      /// </summary>
      public static bool IsInSingleDispenseLoop(this Protocol protocol, Guid stepId)
      {
         var step = protocol.GetStep(stepId) as ProtocolStep;
         if (step != null)
         {
            if (step.IsInsideKineticLoop())
            {
               var sisters = protocol.GetSisters(step).ToList();
               var count = sisters.Where(s => s.Type == StepType.Dispense).Count();
               if (count == 1)
               {
                  return true;
               }
            }
         }
         
         return false;
      }

      /// <summary>
      /// Checks the whole subtree of each KineticLoop step, not only its direct children, and
      /// returns true at the first loop holding more than one Dispense anywhere below it.
      /// </summary>
      public static bool IsLoopWithMultipleDispenses(this Protocol protocol)
      {
         foreach (var kineticLoop in protocol.ProtocolSteps.Where(s => s.Type == StepType.KineticLoop))
         {
            var children = new List<Step>();
            protocol.GetChildren(kineticLoop, children, true, true);
            var firstChild = children.Where(c => c.Type == StepType.Dispense).Count() > 1;
            if (firstChild)
            {
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// Collects the steps a PLC measurement is anchored to, walking ProtocolSteps in list order
      /// rather than tree order. Every OpenDrawer step and every Dispense outside kinetic loops is
      /// added. A Dispense that is alone among its sisters inside a loop is replaced by its
      /// enclosing KineticLoop. A Dispense inside a loop that has Dispense sisters makes the method
      /// throw.
      /// </summary>
      public static IEnumerable<ProtocolStep> GetPlcStepAnchors(this Protocol protocol)
      {
         IList<ProtocolStep> steps = new List<ProtocolStep>();
         foreach (var step in protocol.ProtocolSteps)
         {
            if (step.Type == StepType.OpenDrawer)
            {
               steps.Add(step);
            }
            else if (step.Type == StepType.Dispense)
            {
               if (protocol.IsInSingleDispenseLoop(step.Id))
               {
                  // GetAncestor with KineticLoop picks the loop to anchor; when it yields null,
                  // nothing is added for this Dispense.
                  var kineticLoop = step.GetAncestor(StepType.KineticLoop, false) as ProtocolStep;
                  if (kineticLoop != null)
                  {
                     steps.Add(kineticLoop);
                  }
               }
               else
               {
                  // Reached for a Dispense that failed IsInSingleDispenseLoop; inside a loop this
                  // means it shares its parent with other Dispense steps.
                  if (step.IsInsideKineticLoop())
                  {
                     throw new Exception("Only one dispense allowed in kinetic loop, when PLC measurement.");
                  }
                  steps.Add(step);
               }
            }
         }
         return steps;
      }
      
      /// <summary>
      /// ToList takes a snapshot, which lets RemovePLCSteps delete from ProtocolSteps while looping
      /// over the result.
      /// </summary>
      public static IEnumerable<ProtocolStep> GetPLCSteps(this Protocol protocol)
      {
         return protocol.ProtocolSteps.Where(s => s.Type == StepType.PLCMeasurement).ToList();
      }

      /// <summary>
      /// Deletes every PLCMeasurement step through DeleteStep, so each one's descendants go too and
      /// its parent's remaining children are renumbered.
      /// </summary>
      public static void RemovePLCSteps(this Protocol protocol)
      {
         foreach (var step in GetPLCSteps(protocol))
         {
            protocol.DeleteStep(step);
         }
      }

      /// <summary>
      /// Looks the id up in protocol.Steps; the empty Guid skips the search and returns null. The
      /// direct cast requires a match to be a ProtocolStep, otherwise it throws
      /// InvalidCastException.
      /// </summary>
      public static ProtocolStep GetProtocolStep(this Protocol protocol, Guid stepId)
      {
         Step step = null;
         if (stepId != default(Guid))
         {
            step = protocol.Steps.FirstOrDefault(s => s.Id == stepId);
         }
         return (ProtocolStep)step;
      }

      /// <summary>
      /// Same lookup restricted to ResultSteps; an empty Guid or no match gives null.
      /// </summary>
      public static ResultStep GetResultStep(this Protocol protocol, Guid stepId)
      {
         ResultStep step = null;
         if (stepId != default(Guid))
         {
            step = protocol.ResultSteps.FirstOrDefault(s => s.Id == stepId);
         }
         return step;
      }

      /// <summary>
      /// Appends to the caller's list and never clears it. The list receives the children of step
      /// ordered by OrderNumber, or the top-level steps when step is null. When getAllDescendants
      /// is set, each child is followed at once by its own descendants, giving a depth-first
      /// pre-order. For example, roots A(0) and D(1), with B(0) and C(1) under A, yield A, B, C, D.
      /// </summary>
      public static void GetChildren(this Protocol protocol, Step step, List<Step> children, bool findProtocolSteps, bool getAllDescendants = true, bool checkAlsoResultSteps = false)
      {
         // findProtocolSteps selects which collection supplies children. Each recursive call
         // recomputes it from the child's own type, so a result-step child continues in the other
         // branch.
         if (findProtocolSteps)
         {
            // && binds tighter than ||, so the filter means: a child of step matched by Parent.Id,
            // or a top-level step when step is null.
            foreach (var k in protocol.ProtocolSteps.Where(s => s.Parent != null && step != null && s.Parent.Id == step.Id || s.Parent == null && step == null).OrderBy(s => s.OrderNumber))
            {
               children.Add(k);
               if (getAllDescendants)
               {
                  protocol.GetChildren(k, children, k.Type.IsProtocolStepType(), getAllDescendants, checkAlsoResultSteps);
               }
            }
            
            // Result steps under the same parent are appended after all protocol children and
            // their subtrees, and only when checkAlsoResultSteps is set.
            if (checkAlsoResultSteps)
            {
               foreach (var k in protocol.ResultSteps.Where(s => s.Parent != null && step != null && s.Parent.Id == step.Id || s.Parent == null && step == null).OrderBy(s => s.OrderNumber))
               {
                  children.Add(k);
                  if (getAllDescendants)
                  {
                     protocol.GetChildren(k, children, k.Type.IsProtocolStepType(), getAllDescendants, checkAlsoResultSteps);
                  }
               }
            }
         }
         else
         {
            // Non-protocol branch: at top level it scans protocol.Steps, below it ResultSteps.
            // Recursion here drops checkAlsoResultSteps back to its default of false.
            if (step == null)
            {
               foreach (var k in protocol.Steps.Where(s => s.Parent != null && step != null && s.Parent.Id == step.Id || s.Parent == null && step == null).OrderBy(s => s.OrderNumber))
               {
                  children.Add(k);
                  if (getAllDescendants)
                  {
                     protocol.GetChildren(k, children, k.Type.IsProtocolStepType(), getAllDescendants);
                  }
               }
            }
            else
            {
               foreach (var k in protocol.ResultSteps.Where(s => s.Parent != null && step != null && s.Parent.Id == step.Id || s.Parent == null && step == null).OrderBy(s => s.OrderNumber))
               {
                  children.Add(k);
                  if (getAllDescendants)
                  {
                     protocol.GetChildren(k, children, k.Type.IsProtocolStepType(), getAllDescendants);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Returns the types of all descendants of step, excluding step itself, or null for a null
      /// step. MoveUp and MoveDown pass this to IRules so a whole subtree is judged when it moves.
      /// </summary>
      public static IEnumerable<StepType> GetSubtreeStepTypes(this Protocol protocol, Step step)
      {
         if (step != null)
         {
            var subtree = new List<Step>();
            protocol.GetChildren(step, subtree, true);
            return subtree.Select(p => p.Type);
         }
         return null;
      }

      /// <summary>
      /// Returns the direct children of step's parent of the same kind, step included, already in
      /// OrderNumber order from GetChildren; top-level steps are sisters of each other.
      /// </summary>
      public static IEnumerable<Step> GetSisters(this Protocol protocol, Step step)
      {
         var collection = new List<Step>();
         protocol.GetChildren(step.Parent, collection, step.Type.IsProtocolStepType(), false);
         return collection;
      }

      /// <summary>
      /// Immediate predecessor: the sister with the highest OrderNumber below step's, or null when
      /// step is first.
      /// </summary>
      public static Step GetPreviousStep(this Protocol protocol, Step step)
      {
         var orderedSteps = protocol.GetSisters(step).Where(s => s.OrderNumber < step.OrderNumber).OrderBy(s => s.OrderNumber);
         Step prevStep = null;
         if (orderedSteps.Count() > 0)
         {
            prevStep = orderedSteps.Last();
         }
         return prevStep;
      }

      /// <summary>
      /// Immediate successor: the sister with the lowest OrderNumber above step's, or null when
      /// step is last.
      /// </summary>
      public static Step GetNextStep(this Protocol protocol, Step step)
      {
         return protocol.GetSisters(step).Where(s => s.OrderNumber > step.OrderNumber).OrderBy(s => s.OrderNumber).FirstOrDefault();
      }

      /// <summary>
      /// Sisters after step, plus step itself when includeThis is set; the order comes from
      /// GetChildren's OrderNumber sort.
      /// </summary>
      public static IEnumerable<Step> GetNextSteps(this Protocol protocol, Step step, bool includeThis = false)
      {
         var collection = protocol.GetSisters(step);
         List<Step> items = new List<Step>();
         if (includeThis)
         {
            items = collection.Where(s => s.OrderNumber >= step.OrderNumber).ToList();
         }
         else
         {
            items = collection.Where(s => s.OrderNumber > step.OrderNumber).ToList();
         }
         return items;
      }

      /// <summary>
      /// Like GetProtocolStep but returns the Step untyped, so result steps are found too.
      /// </summary>
      public static Step GetStep(this Protocol protocol, Guid stepId)
      {
         Step step = null;
         if (stepId != default(Guid))
         {
            step = protocol.Steps.FirstOrDefault(s => s.Id == stepId);
         }
         return step;
      }

      /// <summary>
      /// Searches only ProtocolSteps for the nearest step of the given type to the right of the
      /// start step. It checks later sisters but not their subtrees, then climbs and checks the
      /// later sisters of the previous parent at each level. Returns null when the top level has no
      /// match or the start id is unknown.
      /// </summary>
      public static Step SearchRightAndUp(this Protocol protocol, Guid startStepId, StepType type)
      {
         Step foundStep = null;

         if (protocol.ProtocolSteps != null && protocol.ProtocolSteps.Count > 0)
         {
            var startStep = protocol.ProtocolSteps.FirstOrDefault(p => p.Id == startStepId);
            if (startStep != null)
            {
               var parent = startStep.Parent;
               var orderNumber = startStep.OrderNumber;
               while (foundStep == null)
               {
                  // Only direct later sisters at this level are compared; the first one of the
                  // type in OrderNumber order wins.
                  foundStep = protocol.ProtocolSteps.Where(p => ((parent == null && p.Parent == parent || parent != null && p.Parent != null && p.Parent.Id == parent.Id) && p.OrderNumber > orderNumber)).OrderBy(o => o.OrderNumber).FirstOrDefault(s => s.Type == type);
                  if (foundStep == null)
                  {
                     if (parent == null)
                     {
                        break;
                     }
                     // Climbing one level makes the old parent the reference point, so only its
                     // later sisters are searched next. Example: start at order 2 inside loop L,
                     // which sits at order 1 on the top level. If L has no matching later child,
                     // the next pass searches the top-level steps after order 1.
                     orderNumber = parent.OrderNumber;
                     parent = parent.Parent;
                  }
               }
            }
         }

         return foundStep;
      }

      /// <summary>
      /// Like SearchRightAndUp, but each later sister that is not itself of the type has its full
      /// subtree searched in pre-order before the next sister is tried. A match nested inside a
      /// following block is therefore found before one further right.
      /// </summary>
      public static Step SearchTreeRightDownUp(this Protocol protocol, Guid startStepId, StepType type)
      {
         Step foundStep = null;

         if (protocol.ProtocolSteps != null && protocol.ProtocolSteps.Count > 0)
         {
            var startStep = protocol.ProtocolSteps.FirstOrDefault(p => p.Id == startStepId);
            if (startStep != null)
            {
               var parent = startStep.Parent;
               var orderNumber = startStep.OrderNumber;
               while (foundStep == null)
               {
                  var laterSiblings = protocol.ProtocolSteps.Where(p => ((parent == null && p.Parent == parent || parent != null && p.Parent != null && p.Parent.Id == parent.Id) && p.OrderNumber > orderNumber)).OrderBy(o => o.OrderNumber);
                  foreach (var step in laterSiblings)
                  {
                     if (step.Type == type)
                     {
                        foundStep = step;
                     }
                     else
                     {
                        var children = new List<Step>();
                        protocol.GetChildren(step, children, true);
                        if (children.Count > 0)
                        {
                           // A subtree without a match leaves foundStep null, so the loop moves on
                           // to the next sister.
                           foundStep = children.FirstOrDefault(s => s.Type == type);
                        }
                     }

                     if (foundStep != null)
                     {
                        break;
                     }
                  }
                  if (foundStep == null)
                  {
                     if (parent == null)
                     {
                        break;
                     }
                     orderNumber = parent.OrderNumber;
                     parent = parent.Parent;
                  }
               }
            }
         }

         return foundStep;
      }

      /// <summary>
      /// Flattens the whole protocol-step tree in pre-order and returns the first step of the type
      /// at or after the start step. An unknown start id gives null.
      /// </summary>
      public static ProtocolStep SearchForward(this Protocol protocol, Guid startStepId, StepType type)
      {
         ProtocolStep foundStep = null;
         var steps = new List<Step>();
         protocol.GetChildren(null, steps, true);
         if (steps.Count > 0)
         {
            bool eventFound = false;
            foreach (var step in steps)
            {
               if (step.Id == startStepId)
               {
                  // Set before the type test, which is why the start step itself counts when it
                  // matches.
                  eventFound = true;
               }
               if (eventFound && step.Type == type)
               {
                  foundStep = step as ProtocolStep;
                  break;
               }
            }
         }
         return foundStep;
      }

      /// <summary>
      /// Works in pre-order over the whole protocol-step tree. Item1 is the last step of the type
      /// before the start step and Item2 the first at or after it; either can be null. Example: for
      /// X(type), Y, S(start), Z(type) the result is (X, Z), and if S is of the type, Item2 is S.
      /// </summary>
      public static Tuple<ProtocolStep, ProtocolStep> SearchBracket(this Protocol protocol, Guid startStepId, StepType type)
      {
         ProtocolStep frontStep = null;
         ProtocolStep backStep = null;
         var steps = new List<Step>();
         protocol.GetChildren(null, steps, true);
         if (steps.Count > 0)
         {
            bool eventFound = false;
            foreach (var step in steps)
            {
               // Keeps overwriting, so the last match before the start step remains.
               if (eventFound == false && step.Id != startStepId && step.Type == type)
               {
                  frontStep = step as ProtocolStep;
               }
               if (step.Id == startStepId)
               {
                  eventFound = true;
               }
               if (eventFound && step.Type == type)
               {
                  backStep = step as ProtocolStep;
                  break;
               }
            }
         }
         return new Tuple<ProtocolStep, ProtocolStep>(frontStep, backStep);
      }

      /// <summary>
      /// Puts the step into the list matching its kind, then positions it with MoveAfter: after
      /// sisterStep when given, else at the end of parentStep's children (top level when null). The
      /// casts require the step's runtime class to match its Type.
      /// </summary>
      public static void AddStep(this Protocol protocol, Step step, Step parentStep = null, Step sisterStep = null)
      {
         if (step.Type.IsProtocolStepType())
         {
            protocol.ProtocolSteps.Add((ProtocolStep)step);
         }
         else
         {
            protocol.ResultSteps.Add((ResultStep)step);
         }

         protocol.MoveAfter(step, parentStep, sisterStep);
      }

      /// <summary>
      /// Places step under parentStep right after littleSisterStep, or last when no sister is
      /// given, then sets Parent and renumbers the children of the old parent. Passing the step as
      /// its own sister changes nothing.
      /// </summary>
      public static void MoveAfter(this Protocol protocol, Step step, Step parentStep = null, Step littleSisterStep = null)
      {
         if (littleSisterStep != null)
         {
            if (step.Id == littleSisterStep.Id)
            {
               return;
            }
         }

         var collection = new List<Step>();
         // Target sisters of the same kind, minus the step itself in case it already sits there.
         protocol.GetChildren(parentStep, collection, step.Type.IsProtocolStepType(), false);
         collection.Remove(step);

         if (collection.Count() > 0)
         {
            if (littleSisterStep != null)
            {
               // Opens a slot after the sister. With siblings at 0, 1, 2 and the sister at 1,
               // minLimit is 2, the sibling at 2 shifts to 3 and the step takes 2.
               var minLimit = littleSisterStep.OrderNumber + 1;
               ProtocolExtensionMethods.MoveOrderNumber(collection.Where(s => s.OrderNumber >= minLimit).ToList(), 1);
               step.OrderNumber = minLimit;
            }
            else
            {
               // Appends after the highest OrderNumber among the target siblings.
               step.OrderNumber = ProtocolExtensionMethods.GetNextOrderNumber(collection);
            }
         }
         else
         {
            step.OrderNumber = 0;
         }

         // Parent is switched only after numbering, then the old parent's children are compacted
         // to close the gap the step left. When old and new parent match, this also tidies the new
         // numbering.
         var oldParent = step.Parent;
         step.Parent = parentStep;
         protocol.CleanUpChildrenOrderNumbers(oldParent);
      }

      /// <summary>
      /// Places step under parentStep just before bigSisterStep, or first when no sister is given,
      /// then sets Parent and renumbers the old parent's children. Passing the step as its own
      /// sister does nothing.
      /// </summary>
      public static void MoveBefore(this Protocol protocol, Step step, Step parentStep = null, Step bigSisterStep = null)
      {
         if (bigSisterStep != null)
         {
            if (step.Id == bigSisterStep.Id)
               return;
         }

         var collection = new List<Step>();
         protocol.GetChildren(parentStep, collection, step.Type.IsProtocolStepType(), false);
         collection.Remove(step);

         if (collection.Count > 0)
         {
            if (bigSisterStep != null)
            {
               // The step takes the sister's OrderNumber, and every sibling from there on, the
               // sister included, shifts up by one. With the sister at 1 among 0, 1, 2, those
               // become 0, 2, 3 and the step gets 1.
               var minLimit = bigSisterStep.OrderNumber;
               ProtocolExtensionMethods.MoveOrderNumber(collection.Where(s => s.OrderNumber >= minLimit).ToList());
               step.OrderNumber = minLimit;
            }
            else
            {
               // No sister means first position: every remaining sibling shifts up by one and the
               // step takes 0.
               step.OrderNumber = 0;
               ProtocolExtensionMethods.MoveOrderNumber(collection);
            }
         }
         else
         {
            step.OrderNumber = 0;
         }

         var oldParent = step.Parent;
         step.Parent = parentStep;
         protocol.CleanUpChildrenOrderNumbers(oldParent);
      }

      /// <summary>
      /// Removes the step and all its descendants, result steps included, from their lists, then
      /// renumbers the remaining children of its parent.
      /// </summary>
      public static void DeleteStep(this Protocol protocol, Step step)
      {
         var isProtocolStep = step.Type.IsProtocolStepType();

         if (step != null)
         {
            // Remove the children
            var parent = step.Parent;
            var branch = new List<Step>();
            branch.Add(step);
            // The branch starts with the step itself; checkAlsoResultSteps is true, so result
            // steps hanging under protocol steps are collected too.
            protocol.GetChildren(step, branch, isProtocolStep, true, true);

            foreach (var branchStep in branch)
            {
               // Each branch member is removed from the list matching its own kind, since a branch
               // can mix both.
               if (branchStep.Type.IsProtocolStepType())
               {
                  protocol.ProtocolSteps.Remove((ProtocolStep)branchStep);
               }
               else
               {
                  protocol.ResultSteps.Remove((ResultStep)branchStep);
               }
            }

            protocol.CleanUpChildrenOrderNumbers(parent);
         }
      }

      /// <summary>
      /// Any nested step can move up, because MoveUp may lift it out of its parent. A top-level
      /// step needs an OrderNumber above 0.
      /// </summary>
      public static bool CanMoveUp(this Protocol protocol, Step step)
      {
         return step.Parent != null || (step.OrderNumber > 0);
      }

      /// <summary>
      /// Nested steps can always move down for the same reason; a top-level step needs a later
      /// sister.
      /// </summary>
      public static bool CanMoveDown(this Protocol protocol, Step step)
      {
         return step.Parent != null || (protocol.GetNextStep(step) != null);
      }

      /// <summary>
      /// Moves a step one position down. A Dispense inside a KineticLoop (directly or one level
      /// down), or a top-level Dispense right before a loop, is steered into the next Area sister
      /// or the loop's first Area. Other steps leave their parent when they are last, enter the
      /// next sister as its first child when IRules allows, or else swap places with it.
      /// </summary>
      public static void MoveDown(this Protocol protocol, Step step, IRules rules)
      {
         var nextStep = protocol.GetNextStep(step);
         var goingDownInDispenseStepSubtreeInKineticLoop = false;
         var nextSisterAssignedCorrectly = false;

         if ((step.Parent != null && step.Type == StepType.Dispense && ((step.Parent.Type == StepType.KineticLoop || (step.Parent.Parent != null && step.Parent.Parent.Type == StepType.KineticLoop)))) ||
             (step.Parent == null && step.Type == StepType.Dispense && nextStep.Type == StepType.KineticLoop))
         {
            // Marks the Dispense path that the later branches test.
            goingDownInDispenseStepSubtreeInKineticLoop = true;

            //is the next a valid dispense step? if not set the valid next sister step
            if (nextStep != null && nextStep.Type != StepType.KineticLoop)
            {
               // Scans the sisters after nextStep, skipping nextStep itself, for an Area. When one
               // exists it becomes nextStep and the flag is set.
               GetDispenseStepsSister(protocol, true, ref nextStep, ref nextSisterAssignedCorrectly);
            }
            else if (nextStep != null && nextStep.Type == StepType.KineticLoop)
            {
               var collection = new List<Step>();
               protocol.GetChildren(nextStep, collection, nextStep.Type.IsProtocolStepType(), false);
               // A loop whose first child is an Area receives the Dispense as the last child of
               // that Area.
               if(collection.Count > 0 && collection[0].Type == StepType.Area)
               {
                  protocol.MoveAfter(step, collection[0]);
                  return;
               }
            }

            //is the next a valid dispense step? if not set the valid next sister step
            if (!nextSisterAssignedCorrectly && step.Parent != null)
            {
               // No Area follows at this level, so the search continues among the sisters after
               // the parent, again skipping the first of them.
               var parentNextStep = protocol.GetNextStep(step.Parent);
               if (parentNextStep != null)
               {
                  ProtocolExtensionMethods.GetDispenseStepsSister(protocol, true, ref parentNextStep, ref nextSisterAssignedCorrectly);
                  if (nextSisterAssignedCorrectly)
                  {
                     nextStep = parentNextStep;
                  }
               }
            }
         }
         
         //find the parent of the nextStep to move this step below
         if (step.Parent != null)
         {
            // Either the step is last among its sisters, or the Dispense path found no Area; in
            // both cases it must leave its parent.
            if (nextStep == null || (goingDownInDispenseStepSubtreeInKineticLoop && !nextSisterAssignedCorrectly))
            {
               Step parent;
               Step nextSisterStep;
               // parent is the nearest ancestor above the current parent that IRules accepts;
               // nextSisterStep is the child of that ancestor on the path to step.
               ProtocolExtensionMethods.FindValidPlaceUpTree(protocol, step, rules, out parent, out nextSisterStep);

               if (goingDownInDispenseStepSubtreeInKineticLoop && step.Parent.Type != StepType.KineticLoop && step.Parent.Type != StepType.Area)
               {
                  // The step becomes the first child of that ancestor.
                  protocol.MoveBefore(step, parent);
                  return;
               }
               else if (goingDownInDispenseStepSubtreeInKineticLoop)
               {
                  if (step.Parent.Type == StepType.KineticLoop || step.Parent.Type == StepType.Area)
                  {
                     // When the current Area or loop has an earlier sister and sits in a
                     // KineticLoop, the Dispense becomes that loop's first child. Otherwise it
                     // goes to the end of the found ancestor.
                     if (protocol.GetPreviousStep(step.Parent) != null && step.Parent.Parent != null && step.Parent.Parent.Type == StepType.KineticLoop)
                     {
                        protocol.MoveBefore(step, step.Parent.Parent);
                     }
                     else
                     {
                        protocol.MoveAfter(step, parent);
                     }
                     return;
                  }
               }
               
               //is a subtree -> go one level up than nextSisterStep
               protocol.MoveAfter(step, parent, nextSisterStep);
               return;
            }
         }
         
         // Reached when a next target exists. If IRules rejects the step and its subtree under
         // nextStep, the two trade OrderNumbers; otherwise the step becomes nextStep's first
         // child.
         if (!rules.CanHaveThisAsChild(nextStep.GetParentStepTypes(), step.Type, protocol.GetSubtreeStepTypes(step)))
         {
            ProtocolExtensionMethods.SwapOrderNumbers(step, nextStep);
         }
         else
         {
            protocol.MoveBefore(step, nextStep);
            return;
         }
      }
      
      /// <summary>
      /// Mirror of MoveDown. A Dispense inside a KineticLoop (directly or one level down), or a
      /// top-level Dispense right after a loop, is steered into the previous Area sister or around
      /// the loop's leading Area. Other steps leave their parent when first, enter the previous
      /// sister when IRules allows, or swap with it.
      /// </summary>
      public static void MoveUp(this Protocol protocol, Step step, IRules rules)
      {
         var previousStep = protocol.GetPreviousStep(step);
         var goingUpInDispenseStepSubtreeInKineticLoop = false;
         var prevSisterAssignedCorrectly = false;

         if ((step.Parent != null && step.Type == StepType.Dispense && ((step.Parent.Type == StepType.KineticLoop || (step.Parent.Parent != null && step.Parent.Parent.Type == StepType.KineticLoop)))) ||
             (step.Parent == null && step.Type == StepType.Dispense && previousStep.Type == StepType.KineticLoop))
         {
            goingUpInDispenseStepSubtreeInKineticLoop = true;

            //is the previous a valid dispense step? if not set the valid previous sister step
            if (previousStep != null && previousStep.Type != StepType.Area)
            {
               // Scans the sisters before previousStep, skipping it, for an Area. A hit replaces
               // previousStep and sets the flag, which leads to the Area branch below.
               ProtocolExtensionMethods.GetDispenseStepsSister(protocol, false, ref previousStep, ref prevSisterAssignedCorrectly);
            }
            else if (previousStep == null || (previousStep != null && previousStep.Type == StepType.Dispense))
            {
               // Given the branch above, this runs with no previous sister. A Dispense in an Area
               // inside a KineticLoop moves to the loop's first position, or just after the loop's
               // leading Area if it has one.
               if (step.Parent.Type == StepType.Area)
               {
                  //go up in subtree
                  if (step.Parent.Parent != null && step.Parent.Parent.Type == StepType.KineticLoop)
                  {
                     var children = new List<Step>();
                     protocol.GetChildren(step.Parent.Parent, children, step.Parent.Parent.Type.IsProtocolStepType(), false);
                     if (children.Count > 0 && children[0].Type != StepType.Area)
                     {
                        protocol.MoveBefore(step, step.Parent.Parent);
                     }
                     else
                     {
                        protocol.MoveAfter(step, step.Parent.Parent, children[0]);
                     }
                     return;
                  }
                  protocol.MoveAfter(step, previousStep);
                  return;
               }
            }

            // An Area before the step takes the Dispense as its last child. That Area is either
            // the direct previous sister or the one found by the scan.
            if (previousStep != null && previousStep.Type == StepType.Area)
            {
               protocol.MoveAfter(step, previousStep);
               return;
            }

            //is the previous a valid dispense step? if not set the valid previous sister step
            if (!prevSisterAssignedCorrectly && step.Parent != null)
            {
               // Otherwise the search looks before the parent: the scan starts from the parent's
               // previous sister and targets any Area it finds.
               var parentPreviousStep = protocol.GetPreviousStep(step.Parent);
               if (parentPreviousStep != null)
               {
                  ProtocolExtensionMethods.GetDispenseStepsSister(protocol, false, ref parentPreviousStep, ref prevSisterAssignedCorrectly);
                  if (prevSisterAssignedCorrectly)
                  {
                     previousStep = parentPreviousStep;
                  }
               }
            }
         }

         // The step must leave its parent when it is first, or when the Dispense path found no
         // Area and the step before is a Dispense or Area. A top-level step in this case stays
         // put.
         if (previousStep == null || (goingUpInDispenseStepSubtreeInKineticLoop && !prevSisterAssignedCorrectly && (previousStep.Type == StepType.Dispense || previousStep.Type == StepType.Area)))
         {
            if (step.Parent != null)
            {
               Step parent;
               Step sisterStep;
               // parent is the nearest ancestor that accepts the step's type; sisterStep is the
               // branch of it the step came from.
               ProtocolExtensionMethods.FindValidPlaceUpTree(protocol, step, rules, out parent, out sisterStep);

               if (goingUpInDispenseStepSubtreeInKineticLoop)
               {
                  // The Dispense goes right after the enclosing loop's Area when the branch it
                  // left is that Area; otherwise it becomes the first child of the found ancestor.
                  if (sisterStep != null && sisterStep.Type == StepType.Area && step.Parent.Parent != null && step.Parent.Parent.Type == StepType.KineticLoop)
                  {
                     protocol.MoveAfter(step, step.Parent.Parent, sisterStep);
                     return;
                  }
                  else
                  {
                     protocol.MoveBefore(step, parent);
                     return;
                  }
               }
               else
               {
                  // Ordinary lift: the step goes just before the branch it came from, at the first
                  // level that accepts it.
                  protocol.MoveBefore(step, parent, sisterStep);
               }
            }
            return;
         }
         else
         {
            // A previous sister exists. When IRules rejects the step under it, the two trade
            // OrderNumbers.
            if (!rules.CanHaveThisAsChild(previousStep.GetParentStepTypes(), step.Type, protocol.GetSubtreeStepTypes(step)))
            {
               ProtocolExtensionMethods.SwapOrderNumbers(step, previousStep);
            }
            else
            {
               //try to find first step up in the tree
               var steps = new List<Step>();
               protocol.GetChildren(previousStep, steps, step.Type.IsProtocolStepType(), true);
               var lastStep = steps.LastOrDefault();

               //check if we can convert step in an 'forward' subTree with a root step to top step is if it is
               var forwardConvert = rules.CanHaveThisAsChild(previousStep.GetParentStepTypes(), step.Type, protocol.GetSubtreeStepTypes(step));
               if (forwardConvert)
               {
                  // A Dispense entering a loop or a found Area goes first, or directly after a
                  // leading Area child.
                  if (step.Type == StepType.Dispense && (previousStep.Type == StepType.KineticLoop || prevSisterAssignedCorrectly))
                  {
                     var children = new List<Step>();
                     protocol.GetChildren(previousStep, children, previousStep.Type.IsProtocolStepType(), false);
                     if (children.Count > 0 && children[0].Type != StepType.Area)
                     {
                        protocol.MoveBefore(step, previousStep);
                     }
                     else if (children.Count > 0 && children[0].Type == StepType.Area)
                     {
                        protocol.MoveAfter(step, previousStep, children[0]);
                     }
                     else
                     {
                        protocol.MoveBefore(step, previousStep);
                     }
                     return;
                  }
               }

               if (forwardConvert)
               {
                  // Other steps become the last child of the previous sister.
                  protocol.MoveAfter(step, previousStep);
               }
               else
               {
                  Step parent, nextSisterStep;
                  ProtocolExtensionMethods.FindValidPlaceUpTree(protocol, lastStep ?? step, step.Type, rules, out parent, out nextSisterStep);
                  protocol.MoveAfter(step, parent);
               }
            }
         }
      }

      /// <summary>
      /// Searches for a place for the step's own type.
      /// </summary>
      public static void FindValidPlaceUpTree(this Protocol protocol, Step step, IRules rules, out Step parent, out Step sister)
      {
         ProtocolExtensionMethods.FindValidPlaceUpTree(protocol, step, step.Type, rules, out parent, out sister);
      }

      /// <summary>
      /// Climbs from the start step's grandparent until IRules accepts stepType there, with no
      /// subtree types passed. The accepting ancestor is reported as parent and its child on the
      /// path as sister. Reaching the top gives a null parent and the top-level ancestor as sister.
      /// Example: a step in Area A inside top-level loop L gives (L, A) if L accepts, else (null,
      /// L). startStep must have a Parent.
      /// </summary>
      public static void FindValidPlaceUpTree(this Protocol protocol, Step startStep, StepType stepType, IRules rules, out Step parent, out Step sister)
      {
         parent = startStep.Parent.Parent;
         sister = startStep.Parent;
         while (parent != null && !rules.CanHaveThisAsChild(parent.GetParentStepTypes(), stepType, null))
         {
            sister = parent;
            parent = parent.Parent;
         }
      }

      /// <summary>
      /// Starts from the top-level step at OrderNumber 0 and returns the first measurement or
      /// Dispense step in pre-order. SingleOrDefault throws if several top-level protocol steps
      /// share OrderNumber 0.
      /// </summary>
      public static ProtocolStep GetFirstResultCreatingStep(this Protocol protocol)
      {
         ProtocolStep step = protocol.ProtocolSteps.SingleOrDefault(p => p.Parent == null && p.OrderNumber == 0);
         return ProcessFirstResultCreatingStep(protocol, step);
      }

      /// <summary>
      /// Starts from the top-level step with the highest OrderNumber and walks backwards to find a
      /// measurement or Dispense step.
      /// </summary>
      public static ProtocolStep GetLastResultCreatingStep(this Protocol protocol)
      {
         ProtocolStep step = protocol.ProtocolSteps.Where(p => p.Parent == null).OrderByDescending(e => e.OrderNumber).FirstOrDefault();
         return ProcessLstResultCreatingStep(protocol, step);
      }

      /// <summary>
      /// Walks step and its later sisters, returning each one that qualifies. Otherwise its
      /// children are searched recursively before the walk moves on, so the result is the first
      /// qualifying step in pre-order, or null.
      /// </summary>
      private static ProtocolStep ProcessFirstResultCreatingStep(Protocol protocol, ProtocolStep step)
      {
         for (; step != null; step = protocol.GetNextStep(step) as ProtocolStep)
         {
            if (step.IsMeasurementStep() || step.Type == StepType.Dispense)
            {
               return step;
            }

            var children = new List<Step>();
            protocol.GetChildren(step, children, true, false);
            foreach (var child in children)
            {
               var retStep = ProcessFirstResultCreatingStep(protocol, child as ProtocolStep);
               if (retStep != null)
               {
                  return retStep;
               }
            }
         }
         return null;
      }

      /// <summary>
      /// Walks step and its earlier sisters backwards, testing each step before its children and
      /// the children last-first. A qualifying parent is therefore returned ahead of any qualifying
      /// step inside it.
      /// </summary>
      private static ProtocolStep ProcessLstResultCreatingStep(Protocol protocol , ProtocolStep step)
      {
         for (; step != null; step = protocol.GetPreviousStep(step) as ProtocolStep)
         {
            if(step.IsMeasurementStep() || step.Type == StepType.Dispense)
            {
               return step;
            }

            var children = new List<Step>(); 
            protocol.GetChildren(step, children, true, false);
            foreach (var child in children.OrderByDescending(e => e.OrderNumber))
            {
               var retStep = ProcessLstResultCreatingStep(protocol, child as ProtocolStep);
               if (retStep != null)
               {
                  return retStep;
               }
            }
         }
         return null;
      }

      /// <summary>
      /// Moves from sisterStep in the chosen direction past non-Area sisters until an Area turns
      /// up; only then are sisterStep and the flag changed. sisterStep itself is never tested, and
      /// the flag is never reset to false.
      /// </summary>
      private static void GetDispenseStepsSister(Protocol protocol, bool next, ref Step sisterStep, ref bool foundAnotherArea)
      {
         var current = sisterStep;
         var neighbour = sisterStep;
         while (true)
         {
            if (next)
            {
               neighbour = protocol.GetNextStep(current);
            }
            else
            {
               neighbour = protocol.GetPreviousStep(current);
            }

            if (neighbour == null)
            {
               break;
            }

            if (neighbour.Type == StepType.Area)
            {
               foundAnotherArea = true;
               sisterStep = neighbour;
               break;
            }
            current = neighbour;
         }
      }

      /// <summary>
      /// Shifts the OrderNumber of each given step by delta, opening a slot for an insertion.
      /// </summary>
      private static void MoveOrderNumber(IEnumerable<Step> steps, int delta = 1)
      {
         foreach (var step in steps)
         {
            step.OrderNumber = step.OrderNumber + delta;
         }
      }

      /// <summary>
      /// Trading OrderNumbers exchanges the positions of two sisters without touching Parent.
      /// </summary>
      private static void SwapOrderNumbers(Step a, Step b)
      {
         var tmp = a.OrderNumber;
         a.OrderNumber = b.OrderNumber;
         b.OrderNumber = tmp;
      }

      /// <summary>
      /// Highest OrderNumber plus one, or 0 for an empty set: orders 0, 1, 4 give 5.
      /// </summary>
      private static int GetNextOrderNumber(IEnumerable<Step> steps)
      {
         var num = 0;
         if (steps.Count() > 0)
         {
            var step = steps.OrderBy(s => s.OrderNumber).Last();
            num = step.OrderNumber + 1;
         }
         return num;
      }

      /// <summary>
      /// Renumbers the parent's protocol-step children, then its other children, each kind
      /// separately from 0 in its current order. Orders 0, 2, 5 become 0, 1, 2. A null parent
      /// renumbers the top level.
      /// </summary>
      private static void CleanUpChildrenOrderNumbers(this Protocol protocol, Step parent)
      {
         var children = new List<Step>();
         var num = 0;
         protocol.GetChildren(parent, children, true, false);
         num = ContinuousOrder(children, num);

         children.Clear();
         num = 0;
         protocol.GetChildren(parent, children, false, false);
         num = ContinuousOrder(children, num);
      }

      /// <summary>
      /// Assigns consecutive numbers from startOrderNumber in current OrderNumber order and returns
      /// the next free number.
      /// </summary>
      private static int ContinuousOrder(List<Step> steps, int startOrderNumber)
      {
         foreach (var c in steps.OrderBy(x => x.OrderNumber).ToList())
         {
            c.OrderNumber = startOrderNumber;
            startOrderNumber++;
         }
         return startOrderNumber;
      }
   }
}
