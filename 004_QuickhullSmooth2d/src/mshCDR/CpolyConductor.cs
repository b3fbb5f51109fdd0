/*
 * Loads and saves a planar outline made of nodes (x, y and a third value) and segments that join
 * two nodes by index, in a line-based text format with "$Nodes" and "$Segments" sections. ReadFile
 * fills NodeArr and SegmentArr and records every node it loaded in baseNodeArr. WriteFile first
 * runs delFreeNode, which removes nodes that no segment or base entry refers to and renumbers the
 * indices that remain, then writes both sections. Problems are added to ErrorArr as text, and the
 * methods report success or failure through their bool result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace mshConductor
{
	internal class CpolyConductor
	{
		/// <summary>
		/// The lists are created here, so callers can read them even if no file has been read.
		/// </summary>
		public CpolyConductor(mshConductorLeng l)
		{
			this.leng = l;
			this.ErrorArr = new List<string>();
			this.NodeArr = new List<mshNode>();
			this.SegmentArr = new List<mshSegment>();
			this.baseNodeArr = new List<int>();
		}

		public bool ReadFile(string path)
		{
			this.NodeArr = new List<mshNode>();
			this.SegmentArr = new List<mshSegment>();
			// Paths shorter than four characters are rejected as empty.
			if (path != null && path.Length >= 4)
			{
				string decimalSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
				string expectedSeparator = ".";
				// double.Parse and ToString follow the current culture, so any separator other
				// than "." would misread or miswrite the coordinates.
				if (!decimalSeparator.Equals(expectedSeparator))
				{
					this.ErrorArr.Add(Module1.aat(this.leng, mshMsg.CurrentCultureInfoError));
					GC.KeepAlive(this);
					return false;
				}
				if (File.Exists(path))
				{
					using (StreamReader streamReader = File.OpenText(path))
					{
						try
						{
							string text = null;
							bool inNodes = false;
							bool inSegments = false;
							// A line inside no section is ignored, as is a blank line or a line
							// starting with '#'. The most recent marker decides how each data line
							// is parsed.
							for (;;)
							{
								text = streamReader.ReadLine();
								if (text == null)
								{
									break;
								}
								text = text.Trim();
								if (text.Length > 0 && text[0] != '#')
								{
									if (text.Equals("$Nodes"))
									{
										inNodes = true;
										inSegments = false;
									}
									else if (text.Equals("$Segments"))
									{
										inNodes = false;
										inSegments = true;
									}
									else
									{
										if (inNodes)
										{
											// The results of both parse calls are ignored, so a
											// bad line is recorded in ErrorArr and skipped, and
											// reading goes on.
											this.ParseVerticx(text);
										}
										if (inSegments)
										{
											this.ParseSegment(text);
										}
									}
								}
							}
						}
						catch (FormatException)
						{
							this.ErrorArr.Add(Module1.aat(this.leng, mshMsg.WrongFileFormat));
							GC.KeepAlive(this);
							return false;
						}
					}
				}
				else
				{
					this.ErrorArr.Add(Module1.aat(this.leng, mshMsg.INCORRECTFILENAME));
					GC.KeepAlive(this);
					return false;
				}
				// Every loaded node becomes a base node, and delFreeNode keeps base nodes even
				// when no segment uses them.
				for (int i = 0; i < this.NodeArr.Count; i++)
				{
					this.baseNodeArr.Add(i);
				}
				GC.KeepAlive(this);
				return true;
			}
			this.ErrorArr.Add(Module1.aat(this.leng, mshMsg.EmptyFileName));
			GC.KeepAlive(this);
			return false;
		}

		public bool WriteFile(string path)
		{
			if (path != null && path.Length >= 4)
			{
				string decimalSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
				string expectedSeparator = ".";
				if (!decimalSeparator.Equals(expectedSeparator))
				{
					this.ErrorArr.Add(Module1.aat(this.leng, mshMsg.CurrentCultureInfoError));
					GC.KeepAlive(this);
					return false;
				}
				// delFreeNode changes NodeArr, SegmentArr and baseNodeArr in memory, so the node
				// indices stay changed after the write.
				if (!this.delFreeNode())
				{
					this.ErrorArr.Add("Error delFreeNode()");
					GC.KeepAlive(this);
					return false;
				}
				using (StreamWriter streamWriter = File.CreateText(path))
				{
					try
					{
						streamWriter.WriteLine("$Nodes");
						// The third node value is written under the label "step". Each node's
						// position in this list is the index that segments refer to.
						streamWriter.WriteLine("#x y step");
						for (int i = 0; i < this.NodeArr.Count; i++)
						{
							string line = string.Concat(new string[]
							{
								this.NodeArr[i].x.ToString(),
								" ",
								this.NodeArr[i].y.ToString(),
								" ",
								this.NodeArr[i].z.ToString()
							});
							streamWriter.WriteLine(line);
						}
						streamWriter.WriteLine("$Segments");
						// The header lists the segment types as 0 external, 1 internal and 2
						// additional.
						streamWriter.WriteLine("#n1 n2 type(0-внешний 1-внутренний 2-дополнительный)");
						for (int j = 0; j < this.SegmentArr.Count; j++)
						{
							string text = string.Concat(new string[]
							{
								this.SegmentArr[j].n1.ToString(),
								" ",
								this.SegmentArr[j].n2.ToString(),
								" ",
								this.SegmentArr[j].type.ToString()
							});
							streamWriter.WriteLine(text);
						}
					}
					catch (FormatException)
					{
						this.ErrorArr.Add(Module1.aat(this.leng, mshMsg.WrongFileFormat));
						GC.KeepAlive(this);
						return false;
					}
				}
				GC.KeepAlive(this);
				return true;
			}
			this.ErrorArr.Add(Module1.aat(this.leng, mshMsg.EmptyFileName));
			GC.KeepAlive(this);
			return false;
		}

		private bool ParseVerticx(string vertic)
		{
			if (vertic == null)
			{
				this.ErrorArr.Add(Module1.aat(this.leng, mshMsg.SyntaxError_NodePoint));
				GC.KeepAlive(this);
				return false;
			}
			string[] parts = vertic.Split(new char[]
			{
				' ',
				'\t'
			}, StringSplitOptions.RemoveEmptyEntries);
			// Fields after the third are ignored.
			if (parts.Length < 3)
			{
				this.ErrorArr.Add(Module1.aat(this.leng, mshMsg.SyntaxError_NodePoint) + vertic);
				GC.KeepAlive(this);
				return false;
			}
			mshNode node = new mshNode();
			node.src = vertic;
			try
			{
				node.x = double.Parse(parts[0]);
				node.y = double.Parse(parts[1]);
				node.z = double.Parse(parts[2]);
			}
			catch (FormatException)
			{
				this.ErrorArr.Add(Module1.aat(this.leng, mshMsg.SyntaxError_NodePoint) + vertic);
				return false;
			}
			this.NodeArr.Add(node);
			GC.KeepAlive(this);
			return true;
		}

		private bool ParseSegment(string segment)
		{
			if (segment == null)
			{
				this.ErrorArr.Add(Module1.aat(this.leng, mshMsg.SintaxError_EdgeForm));
				GC.KeepAlive(this);
				return false;
			}
			string[] parts = segment.Split(new char[]
			{
				' ',
				'\t'
			}, StringSplitOptions.RemoveEmptyEntries);
			// A segment line needs exactly two node indices and a type.
			if (parts.Length != 3)
			{
				this.ErrorArr.Add(Module1.aat(this.leng, mshMsg.SintaxError_EdgeForm) + segment);
				GC.KeepAlive(this);
				return false;
			}
			mshSegment seg = new mshSegment();
			seg.src = segment;
			try
			{
				seg.n1 = int.Parse(parts[0]);
				seg.n2 = int.Parse(parts[1]);
				// The type is parsed as an int and then narrowed to sbyte.
				seg.type = (sbyte)int.Parse(parts[2]);
			}
			catch (FormatException)
			{
				this.ErrorArr.Add(Module1.aat(this.leng, mshMsg.SintaxError_EdgeForm) + segment);
				return false;
			}
			this.SegmentArr.Add(seg);
			GC.KeepAlive(this);
			return true;
		}

		private bool delFreeNode()
		{
			List<bool> used = new List<bool>();
			for (int i = 0; i < this.NodeArr.Count; i++)
			{
				used.Add(false);
			}
			for (int j = 0; j < this.SegmentArr.Count; j++)
			{
				// Any index outside the node list stops the method before anything has changed.
				if (this.SegmentArr[j].n1 < 0 || this.SegmentArr[j].n2 < 0 || this.SegmentArr[j].n1 >= this.NodeArr.Count || this.SegmentArr[j].n2 >= this.NodeArr.Count)
				{
					GC.KeepAlive(this);
					return false;
				}
				used[this.SegmentArr[j].n1] = true;
				used[this.SegmentArr[j].n2] = true;
			}
			for (int k = 0; k < this.baseNodeArr.Count; k++)
			{
				used[this.baseNodeArr[k]] = true;
			}
			// shift[n] counts the unused nodes at positions up to and including n, so a used node
			// moves down by that much. Example: with five nodes where nodes 1 and 3 are unused,
			// shift is [0,1,1,2,2], so node 2 becomes 1 and node 4 becomes 2.
			int removedCount = 0;
			List<int> shift = new List<int>();
			for (int n = 0; n < used.Count; n++)
			{
				if (!used[n])
				{
					removedCount++;
				}
				shift.Add(removedCount);
			}
			for (int m = 0; m < this.SegmentArr.Count; m++)
			{
				this.SegmentArr[m].n1 = this.SegmentArr[m].n1 - shift[this.SegmentArr[m].n1];
				this.SegmentArr[m].n2 = this.SegmentArr[m].n2 - shift[this.SegmentArr[m].n2];
			}
			for (int b = 0; b < this.baseNodeArr.Count; b++)
			{
				this.baseNodeArr[b] = this.baseNodeArr[b] - shift[this.baseNodeArr[b]];
			}
			// Nodes are removed from the end so that the positions still to be checked keep their
			// places.
			for (int r = this.NodeArr.Count - 1; r >= 0; r--)
			{
				if (!used[r])
				{
					this.NodeArr.RemoveAt(r);
				}
			}
			GC.KeepAlive(this);
			return true;
		}

		/// <summary>
		/// Passed to Module1.aat together with a message id to build each error text.
		/// </summary>
		private mshConductorLeng leng;

		public List<string> ErrorArr;

		public List<mshNode> NodeArr;

		public List<mshSegment> SegmentArr;

		/// <summary>
		/// Indices of nodes that delFreeNode must keep, renumbered along with the segments.
		/// </summary>
		public List<int> baseNodeArr;
	}
}
