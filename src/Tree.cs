/*
 * Builds ordered trees from flat lists of items that know their parent and order number, and
 * validates such lists. Roots come from items with no parent. GetChilds then recursively attaches
 * every item whose parent carries the current node's Id, sorting siblings by OrderNumber at each
 * level.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain
{
    public class Tree<T> where T : Entity
    {
        public Tree()
        {
            Roots = new List<Node<T>>();
        }

        public List<Node<T>> Roots { get; set; }
    }

    /// <summary>
    /// Links both ways: Parent points up and Childs point down. Id simply reads the wrapped
    /// entity's Id.
    /// </summary>
    public class Node<T> where T : Entity
    {
        public Node(T entity, Node<T> parent)
        {
            Current = entity;
            Parent = parent;
            Childs = new List<Node<T>>();
        }

        public Guid Id
        { get { return Current.Id; } }

        public T Current { get; set; }

        public List<Node<T>> Childs { get; set; }

        public Node<T> Parent { get; set; }

        public int OrderNumber { get; set; }
    }

    public static class TreeHelper
    {
        /// <summary>
        /// Rejects a list with no parentless item, with duplicate Ids, or with two siblings sharing
        /// an OrderNumber, so an empty list also fails. For example, children ordered 1, 2, 2 under
        /// one parent fail. Siblings are grouped by the default equality of their Parent values.
        /// </summary>
        public static bool ValidateTree<T>(List<T> nodes) where T : INode
        {
            if (!nodes.Any(n => n.Parent == null))
            {
                return false;
            }

            List<Guid> ruleIds = nodes.Select(n => n.Id).ToList();

            if (ruleIds.Distinct().Count() != ruleIds.Count())
            {
                return false;
            }

            List<IGrouping<INode, T>> groupedRules = nodes.GroupBy(n => n.Parent).ToList();
            foreach (IGrouping<INode, T> g in groupedRules)
            {
                List<int> orderNumbers = g.Select(n => n.OrderNumber).ToList();
                if (orderNumbers.Distinct().Count() != orderNumbers.Count())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Each parentless item becomes a root in OrderNumber order. Items whose parent chain never
        /// reaches one of these roots are left out.
        /// </summary>
        public static Tree<T> CreateTree<T>(List<T> nodes) where T : Entity, INode
        {
            Tree<T> tree = new Tree<T>();

            foreach (T current in nodes.Where(f => f.Parent == null).OrderBy(x => x.OrderNumber))
            {
                Node<T> node = new Node<T>(current, null);

                tree.Roots.Add(node);

                GetChilds(node, nodes, current);
            }

            return tree;
        }

        /// <summary>
        /// Uses the given root even if it has a parent or is missing from nodes, and builds below
        /// it by Id match.
        /// </summary>
        public static Tree<T> CreateTree<T>(T root, List<T> nodes) where T : Entity, INode
        {
            Tree<T> tree = new Tree<T>();
            Node<T> node = new Node<T>(root, null);
            tree.Roots.Add(node);
            GetChilds(node, nodes, root);
            return tree;
        }

        public static Tree<Step> CreateResultTree(List<ProtocolStep> protocolNodes, List<ResultStep> resultNodes)
        {
            Tree<Step> tree = new Tree<Step>();
            // These result steps are the child pool for every root. Protocol-step roots gain
            // children only from result steps whose Parent Id equals their own. The protocol steps
            // come first as roots, ahead of the parentless result steps.
            List<Step> nodes = resultNodes.ConvertAll(x => (Step)x);

            List<Step> set = new List<Step>();
            GetResultProtocolSteps(protocolNodes, null, set);

            foreach (var step in set.Concat(resultNodes.ConvertAll(x => (Step)x).Where(x => x.Parent == null).OrderBy(x => x.OrderNumber)))
            {
                Node<Step> node = new Node<Step>(step, null);

                tree.Roots.Add(node);

                GetChilds(node, nodes, step);
            }

            return tree;
        }



        /// <summary>
        /// Depth-first walk starting from a null parent. A step that cannot have results is not
        /// added, but its children are still visited.
        /// </summary>
        private static void GetResultProtocolSteps(IList<ProtocolStep> allSteps, ProtocolStep parent, IList<Step> ret)
        {
            foreach (ProtocolStep current in allSteps.Where(f => f.Parent == parent).OrderBy(x => x.OrderNumber))
            {
                if (current.CanHaveResults())
                {
                    ret.Add(current);
                }

                GetResultProtocolSteps(allSteps, current, ret);
            }
        }

        private static bool GetChilds<T>(Node<T> node, IList<T> nodes, T current) where T : Entity, INode
        {
            // Matching on Parent.Id rather than by reference links a child even when its Parent is
            // a different instance with the same Id.
            foreach (T child in nodes.Where(f => f.Parent != null && f.Parent.Id == current.Id).OrderBy(x => x.OrderNumber))
            {
                Node<T> childNode = new Node<T>(child, node);
                node.Childs.Add(childNode);
                GetChilds(childNode, nodes, child);
            }

            return false;
        }
    }
}
