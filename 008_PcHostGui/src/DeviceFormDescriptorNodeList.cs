/*
 * Holds the child nodes of one DeviceFormDescriptorNode and keeps each node's Parent and
 * ParentList pointing at this list's owner and at this list. Add, Insert and the indexer setter
 * set both links before storing a node, and Remove and the setter clear them on the node leaving.
 */
using System;
using System.Collections;

namespace PcHostGui
{
	/// <summary>
	/// A list of nodes in a structured form tree that share one parent.
	/// </summary>
	public class DeviceFormDescriptorNodeList 
		: CollectionBase
	{
		/// <summary>
		/// The node owning this list.
		/// </summary>
		public DeviceFormDescriptorNode Parent
		{
			get
			{
				return _parent;
			}
		}

		public DeviceFormDescriptorNode this[int pIdx]
		{
			get
			{
				return (DeviceFormDescriptorNode)List[pIdx];
			}
			set
			{
				// The displaced node is detached first, so assigning a node back to its own slot
				// still leaves it attached.
				DeviceFormDescriptorNode oldNode = (DeviceFormDescriptorNode)List[pIdx];
				oldNode.Parent = null;
				oldNode.ParentList = null;
				value.Parent = _parent;
				value.ParentList = this;
				List[pIdx] = value;
			}
		}

		private DeviceFormDescriptorNode _parent = null;

		public DeviceFormDescriptorNodeList(DeviceFormDescriptorNode pParent)
		{
			_parent = pParent;
		}

		public void Add(DeviceFormDescriptorNode pNode)
		{
			pNode.Parent = _parent;
			pNode.ParentList = this;
			List.Add(pNode);
		}

		public void Insert(int pIdx, DeviceFormDescriptorNode pNode)
		{
			pNode.Parent = _parent;
			pNode.ParentList = this;
			List.Insert(pIdx, pNode);
		}

		public void Remove(DeviceFormDescriptorNode pNode)
		{
			pNode.Parent = null;
			pNode.ParentList = null;
			List.Remove(pNode);
		}

		public int IndexOf(DeviceFormDescriptorNode pNode)
		{
			return List.IndexOf(pNode);
		}
	}
}
