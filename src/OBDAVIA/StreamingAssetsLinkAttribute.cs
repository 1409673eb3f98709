/*
 * Unity property attribute that carries a Type and a display label, both fixed at construction and
 * read-only afterwards.
 */
using System;
using UnityEngine;

namespace OBDAVIA
{
	public class StreamingAssetsLinkAttribute : PropertyAttribute
	{
		public Type LinkType { get; private set; }
		public string Label { get; private set; }

		public StreamingAssetsLinkAttribute(Type a_type, string a_label)
		{
			this.LinkType = a_type;
			this.Label = a_label;
		}
	}
}
