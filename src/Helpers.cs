/*
 * Static helpers for a well grid, version parsing, unique file names, theme colours, step
 * ancestry, decimal digit counts, durations stored as offsets from a fixed DateTime, and
 * reflection walks over entity reference graphs. The coordinate helpers build on each other:
 * GetWellCoordinates normalises two corners through GetTopLeftBottomRight and then lists every
 * cell between them, and the IsOutside overloads chain down to one integer check. GetNewFileName
 * gathers sibling file names and hands them to GetName/GetValidName, which add or raise a " (n)"
 * suffix. Each public entity walker creates a fresh visited set, plus per-type property caches
 * where it uses them, and hands them to a private recursive method. That method marks an entity
 * before it descends into Entity-typed properties and then IEnumerable<Entity> properties, so
 * cycles end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Brimerel.MIP.Platform.Domain
{
    public static class Helpers
	{
		/// <summary>
		/// The character class is rebuilt on every get from Path.GetInvalidFileNameChars, so the
		/// allowed set depends on the platform the code runs on.
		/// </summary>
		public static string SessionNameRegex
		{
			get
			{
				string invalidChars = new string(System.IO.Path.GetInvalidFileNameChars());
				// Matches a whole text of 1 to 255 characters, none of them invalid in a file name.
				return "^[^" + System.Text.RegularExpressions.Regex.Escape(invalidChars) + "]" + "{1,255}$";
			}
		}

		public static Version ParseToVersion(string input)
		{
			// A null or empty input yields version 0.0 instead of throwing.
			if (string.IsNullOrEmpty(input))
			{
				return new Version(0, 0);
			}
			try
			{
				// Version.Parse needs at least two components, so a bare "2" throws
				// ArgumentException here and is retried below as major version 2, giving 2.0.
				return Version.Parse(input);
			}
			catch (ArgumentException)
			{
				var major = 0;
				if (int.TryParse(input, out major))
				{
					return new Version(major, 0);
				}
				// Input that fails Version.Parse and is also not a single integer rethrows the
				// original exception. Other exception types, such as FormatException, are never
				// caught.
				throw;
			}
		}

		/// <summary>
		/// 根据point 回去现在最新的坐标
		/// point 里面的X Y 是偏移赋值
		/// </summary>
		/// <param name="coordinates"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		public static IEnumerable<WellCoordinate> Move(IEnumerable<WellCoordinate> coordinates, WellCoordinate point)
		{
			// The X and Y of point are used as offsets, not as a position.
			return Move(coordinates, point.X, point.Y);
		}

		/// <summary>
		/// 获取移位后的选择坐标
		/// </summary>
		/// <param name="coordinates"></param>
		/// <param name="deltaX"></param>
		/// <param name="deltaY"></param>
		/// <returns></returns>
		public static IEnumerable<WellCoordinate> Move(IEnumerable<WellCoordinate> coordinates, int deltaX, int deltaY)
		{
			// The result is built eagerly, so it is a snapshot. Each element is a new
			// WellCoordinate, and the input coordinates are left unchanged.
			var list = new List<WellCoordinate>();
			foreach (var c in coordinates)
			{
				list.Add(Move(c, deltaX, deltaY));
			}
			return list;
		}

		/// <summary>
		/// Get Coordinate with offset
		/// </summary>
		/// <param name="c"></param>
		/// <param name="deltaX"></param>
		/// <param name="deltaY"></param>
		/// <returns></returns>
		public static WellCoordinate Move(WellCoordinate c, int deltaX, int deltaY)
		{
			// No bounds check is made, so the result can lie off the grid. Callers use IsOutside
			// for that.
			return new WellCoordinate { X = c.X + deltaX, Y = c.Y + deltaY };
		}

		/// <summary>
		/// 从两个点获取代表的左上角和右下角坐标
		/// </summary>
		/// <param name="startPoint"></param>
		/// <param name="endPoint"></param>
		/// <param name="topLeft"></param>
		/// <param name="bottomRight"></param>
		public static void GetTopLeftBottomRight(WellCoordinate startPoint, WellCoordinate endPoint,
													  out WellCoordinate topLeft, out WellCoordinate bottomRight)
		{
			// For example, start (5,1) and end (2,3) give topLeft (2,1) and bottomRight (5,3),
			// whichever way the box was dragged.
			var minY = Math.Min(startPoint.Y, endPoint.Y);
			var minX = Math.Min(startPoint.X, endPoint.X);
			var maxY = Math.Max(startPoint.Y, endPoint.Y);
			var maxX = Math.Max(startPoint.X, endPoint.X);

			topLeft = new WellCoordinate { X = minX, Y = minY };
			bottomRight = new WellCoordinate { X = maxX, Y = maxY };
		}

		/// <summary>
		/// 获取一系列坐标的边界
		/// </summary>
		/// <param name="coordinates"></param>
		/// <param name="topLeft"></param>
		/// <param name="bottomRight"></param>
        public static void GetLimitingRectangle(IEnumerable<WellCoordinate> coordinates, out WellCoordinate topLeft, out WellCoordinate bottomRight)
		{
			// Min values start at int.MaxValue and max values at 0. An empty input therefore gives
			// topLeft (int.MaxValue, int.MaxValue) and bottomRight (0,0).
			var minY = int.MaxValue;
			var minX = int.MaxValue;
			var maxY = 0;
			var maxX = 0;
			foreach (var c in coordinates)
			{
				if (c.Y < minY) minY = c.Y;
				if (c.Y > maxY) maxY = c.Y;
				if (c.X < minX) minX = c.X;
				if (c.X > maxX) maxX = c.X;
			}
			topLeft = new WellCoordinate() { X = minX, Y = minY };
			bottomRight = new WellCoordinate() { X = maxX, Y = maxY };
		}

		/// <summary>
		/// 从由选择框画出的两个点获取实际的坐标
		/// </summary>
		/// <param name="startPoint"></param>
		/// <param name="endPoint"></param>
		/// <returns></returns>
		public static IEnumerable<WellCoordinate> GetWellCoordinates(WellCoordinate startPoint, WellCoordinate endPoint)
		{
			var list = new List<WellCoordinate>();
			WellCoordinate topLeft;
			WellCoordinate bottomRight;
			GetTopLeftBottomRight(startPoint, endPoint, out topLeft, out bottomRight);

			// X is the outer loop, so cells come column by column. For example, (1,1)-(2,2) yields
			// (1,1), (1,2), (2,1), (2,2), which is width times height entries.
			for (var x = topLeft.X; x <= bottomRight.X; x++)
			{
				for (var y = topLeft.Y; y <= bottomRight.Y; y++)
				{
					list.Add(new WellCoordinate(x, y));
				}
			}

			return list;
		}

		/// <summary>
		/// 是否出界
		/// </summary>
		/// <param name="point"></param>
		/// <param name="columns"></param>
		/// <param name="rows"></param>
		/// <returns></returns>
		public static bool IsOutside(WellCoordinate point, int columns, int rows)
		{
			// A null point counts as outside, so the two-point overload also returns true when
			// either corner is null.
			if (point == null)
			{
				return true;
			}
			return IsOutside(point.X, point.Y, columns, rows);
		}

		/// <summary>
		/// x,y是否出边界
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="columns"></param>
		/// <param name="rows"></param>
		/// <returns></returns>
		public static bool IsOutside(int x, int y, int columns, int rows)
		{
			// X is checked against columns and Y against rows, and valid indexes are 0 to count-1.
			// With 12 columns, x = 12 is outside.
			if (x < 0 || x >= columns)
			{
				return true;
			}
			if (y < 0 || y >= rows)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// startPoint, endPoint是否出界
		/// </summary>
		/// <param name="startPoint"></param>
		/// <param name="endPoint"></param>
		/// <param name="columns"></param>
		/// <param name="rows"></param>
		/// <returns></returns>
		public static bool IsOutside(WellCoordinate startPoint, WellCoordinate endPoint, int columns, int rows)
		{
			// The cells from GetWellCoordinates span the box between both corners, so when neither
			// corner is outside, every cell in that box is inside.
			if (IsOutside(startPoint, columns, rows))
			{
				return true;
			}
			if (IsOutside(endPoint, columns, rows))
			{
				return true;
			}
			return false;
		}

		public static string GetNewFileName(string fullPath)
		{
			// A path that does not exist yet is returned unchanged. Only an existing file gets a
			// suffixed name.
			if (File.Exists(fullPath))
			{
				var fileName = Path.GetFileNameWithoutExtension(fullPath);
				var extension = Path.GetExtension(fullPath);
				var folder = Path.GetDirectoryName(fullPath);

				// Only files with the same extension in the same folder count as taken names,
				// matched with a pattern such as "*.txt".
				var files = Directory.GetFiles(folder, "*" + extension);
				if (files.Any())
				{
					var names = new List<string>();
					foreach (var file in files)
					{
						names.Add(Path.GetFileNameWithoutExtension(file));
					}

					// For example, "Run.txt" with "Run" and "Run (1)" already present becomes "Run
					// (2)".
					fileName = GetName(fileName, names);
					fileName += extension;
                    return Path.Combine(folder, fileName);
				}
			}
			return fullPath;
		}

		/// <summary>
		/// get name once valid
		/// </summary>
		/// <param name="name"></param>
		/// <param name="compareList"></param>
		/// <returns></returns>
		public static string GetName(string name, List<string> compareList)
		{
			// The names list belongs to the caller and is changed: the chosen name is added to it.
			return GetValidName(name, compareList);
		}

		/// <summary>
		/// try get valid one once not exist
		/// </summary>
		/// <param name="name"></param>
		/// <param name="names"></param>
		/// <returns></returns>
		public static string GetValidName(string name, List<string> names)
		{
			// A name not yet in the list is recorded and returned as it stands. Comparison is
			// exact and case-sensitive through List.Contains.
			if (!names.Contains(name))
			{
				names.Add(name);
				return name;
			}

			var index = name.LastIndexOf(')');
			// A taken name that does not end in ')' gets " (1)" appended, and the result is
			// checked again by recursion.
			if (index != name.Length - 1)
			{
				return GetValidName(name + " (1)", names);
			}

			var indexStart = name.LastIndexOf('(');
			if (indexStart < 0)
			{
				return GetValidName(name + " (1)", names);
			}

			var result = 0;
			// The text between the last '(' and the final ')' must parse as an integer. Otherwise,
			// "Run (x)" becomes "Run (x) (1)".
			var number = name.Substring(indexStart + 1, index - indexStart - 1);
			if (!int.TryParse(number, out result))
			{
				return GetValidName(name + " (1)", names);
			}

			var rightPart = name.Substring(0, indexStart);
			// The prefix before '(' gets a single space added when one is missing, so a taken
			// "Run(3)" leads to "Run (4)". A name that is only "(3)" keeps an empty prefix and
			// leads to "(4)".
			if (indexStart > 0 && rightPart[indexStart - 1] != ' ')
			{
				rightPart += " ";
			}

			// The number rises from the parsed value until the name is free. For example, if "Run
			// (3)" and "Run (4)" are taken, the result is "Run (5)".
			do
			{
				name = rightPart + "(" + ++result + ")";
			} while (names.Contains(name));
			names.Add(name);

			return name;
		}

		public static Color GetLightSampleColor(SampleType sampleType, string theme = null)
		{
			var color = Color.WhiteSmoke;
			var converter = TypeDescriptor.GetConverter(typeof(Color));

			string blank;
			string standard;
			string control;
			string unknown;

			// Any theme not listed here, null included, falls to the default set of four ARGB hex
			// strings.
			switch (theme)
			{
				case "DXStyle":
					blank = "#FFE6E7E8";
					standard = "#FFA7A9AC";
					control = "#FFECE71D";
					unknown = "#FF04ACD8";
					break;
				case "Ye Olde SkanIt":
					blank = "#55F0FFFF";
					standard = "#5598FB98";
					control = "#55FFD700";
					unknown = "#5587CEFA";
					break;
				case "Office2010Blue":
					blank = "#55DBE6E5";
					standard = "#55B2EADA";
					control = "#55E8C018";
					unknown = "#556EC0D6";
					break;
				case "Office2013":
					blank = "#55D6E6E5";
					standard = "#5597F2DA";
					control = "#55FF9D00";
					unknown = "#550091EA";
					break;
				case "Seven":
					blank = "#55D0EDF8";
					standard = "#55B4D8C8";
					control = "#55EA9A44";
					unknown = "#5582A0AD";
					break;
				default:
					blank = "#55E7F4F5";
					standard = "#5566BFA6";
					control = "#55FBEE33";
					unknown = "#555685C4";
					break;
			}

			// Each string is turned into a Color by the TypeDescriptor converter. A sample type
			// outside these four cases keeps Color.WhiteSmoke.
			switch (sampleType)
			{
				case SampleType.Blank:
					color = (Color)converter.ConvertFromString(blank);
					break;

				case SampleType.Standard:
					color = (Color)converter.ConvertFromString(standard);
					break;

				case SampleType.Control:
					color = (Color)converter.ConvertFromString(control);
					break;

				case SampleType.Unknown:
					color = (Color)converter.ConvertFromString(unknown);
					break;
			}
			return color;
		}

		/// <summary>
		/// 找到指定类型的祖先节点
		/// </summary>
		/// <param name="step"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public static Step FindParentStepByType(Step step, StepType type)
		{
			Step findStep = null;
			// A step with no parent always returns null, even when its own type matches. A root
			// step is therefore found only through the parent check on one of its children.
			if (step.Parent != null)
			{
				if (step.Type == type)
				{
					findStep = step;
				}
				else if (step.Parent.Type == type)
				{
					findStep = step.Parent;
				}
				else
				{
					// The search climbs one level per call until a match is found or a step
					// without a parent is reached.
					findStep = FindParentStepByType(step.Parent, type);
				}
			}
			return findStep;
		}

		public static int GetNumberOfDigits(decimal d)
		{
			var n = 0;
			// Zero returns 0 at once and skips the bit inspection.
			if (d != 0)
			{
				var bits = decimal.GetBits(d);
				n = bits[3] >> 16;
				// The scale (digits after the decimal point) sits in bits 16 to 23 of the fourth
				// element. Each trailing zero in the whole 96-bit mantissa then takes one digit off,
				// down to 0. For example, 1.50m has scale 2 and mantissa 150, giving 1, and 100m gives 0.
				for (var i = new decimal(bits[0], bits[1], bits[2], false, 0); n > 0 && i % 10 == 0; i /= 10)
				{
					n--;
				}
			}
			return n;
		}

		/// <summary>
		/// 爬遍所有引用的entity
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="entity"></param>
		public static void EntityCrawler<T>(T entity) where T : Entity
		{
			// The walk only visits each reachable entity by reading its properties. It changes
			// nothing and returns nothing.
			EntityCrawlerImpl(entity,
				new HashSet<Guid>(),
				new Dictionary<Type, IEnumerable<PropertyInfo>>(),
				new Dictionary<Type, IEnumerable<PropertyInfo>>());
		}

		/// <summary>
		/// 引用树循环判断
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="entity"></param>
		/// <returns></returns>
		public static int GetDeepHashCode<T>(T entity) where T : Entity
		{
			// Each walk starts with an empty visited set, so results from separate calls do not
			// affect each other.
			return GetDeepHashCodeImp(0, new HashSet<Guid>(), entity);
		}

		/// <summary>
		/// 重置引用树的guid
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="entity"></param>
		public static void ReplaceGuids<T>(T entity) where T : Entity
		{
			ReplaceGuidsImp(entity,
				new HashSet<Guid>(),
				new Dictionary<Type, IEnumerable<PropertyInfo>>(),
				new Dictionary<Type, IEnumerable<PropertyInfo>>());
		}

		/// <summary>
		/// 替换未初始化的guid
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="entity"></param>
		public static void ReplaceDefaultGuids<T>(T entity) where T : Entity
		{
			// Entities are tracked by reference here, not by Id. Entities whose Id has not been
			// set all share the default Guid and would otherwise look like one entity.
			ReplaceDefaultGuidsImp(entity, new List<Entity>());
		}

		public static long ToDurationMilliseconds(DateTime date)
		{
			// The millisecond count since DATETIME_MIN is truncated to a whole number by the cast
			// to long.
			return (long)(date - PlatformCommonConst.DATETIME_MIN).TotalMilliseconds;
		}

		public static TimeSpan ToDurationTimeSpan(DateTime date)
		{
			return date - PlatformCommonConst.DATETIME_MIN;
		}

		public static TimeSpan? ToDurationTimeSpan(DateTime? date)
		{
			if (date.HasValue)
			{
				return date - PlatformCommonConst.DATETIME_MIN;
			}
			return null;
		}

		public static DateTime ToDurationDateTime(TimeSpan span)
		{
			// This is the inverse of ToDurationTimeSpan: adding a span back onto DATETIME_MIN
			// restores the DateTime it came from.
			return PlatformCommonConst.DATETIME_MIN + span;
		}

		public static DateTime? ToDurationDateTime(TimeSpan? span)
		{
			if (span.HasValue)
			{
				return PlatformCommonConst.DATETIME_MIN + span;
			}
			return null;
		}

		/// <summary>
		/// 爬遍引用树
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="entity"></param>
		/// <param name="visited"></param>
		/// <param name="entityProperties"></param>
		/// <param name="entityListProperties"></param>
		private static void EntityCrawlerImpl<T>(T entity, HashSet<Guid> visited, Dictionary<Type, IEnumerable<PropertyInfo>> entityProperties, Dictionary<Type, IEnumerable<PropertyInfo>> entityListProperties) where T : Entity
		{
			// A null entity or an Id already seen ends the branch, which stops cycles. Distinct
			// objects that share an Id are visited only once.
			if (entity == null || visited.Contains(entity.Id))
			{
				return;
			}

			visited.Add(entity.Id);

			var entityType = entity.GetType();

			//entity
			IEnumerable<PropertyInfo> properties;
			if (entityProperties.ContainsKey(entityType))
			{
				properties = entityProperties[entityType];
			}
			else
			{

				// The properties are looked up once for each runtime type and cached in the
				// dictionary, so later entities of that type skip reflection. The filter keeps
				// properties whose declared type is Entity or derives from it.
				properties = entityType.GetProperties().Where(p => typeof(Entity).IsAssignableFrom(p.PropertyType)).ToList();
				entityProperties.Add(entityType, properties);
			}

			foreach (var p in properties)
			{
				EntityCrawlerImpl(p.GetValue(entity) as Entity, visited, entityProperties, entityListProperties);
			}

			//entity list
			IEnumerable<PropertyInfo> listProperties;
			if (entityListProperties.ContainsKey(entityType))
			{
				listProperties = entityListProperties[entityType];
			}
			else
			{
				// Because IEnumerable<T> is covariant, a property typed as a list of any Entity
				// subclass also passes this filter.
				listProperties = entityType.GetProperties().Where(p => typeof(IEnumerable<Entity>).IsAssignableFrom(p.PropertyType)).ToList();
				entityListProperties.Add(entityType, listProperties);
			}

			foreach (var p in listProperties)
			{
				// A list property holding null is skipped, as in ReplaceGuidsImp.
				foreach (var e in (p.GetValue(entity) as IEnumerable<Entity>) ?? Enumerable.Empty<Entity>())
				{
					EntityCrawlerImpl(e, visited, entityProperties, entityListProperties);
				}
			}
		}

		/// <summary>
		/// 给所有引用树赋新guid
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="entity"></param>
		/// <param name="visited"></param>
		/// <param name="entityProperties"></param>
		/// <param name="entityListProperties"></param>
		private static void ReplaceGuidsImp<T>(T entity, HashSet<Guid> visited, Dictionary<Type, IEnumerable<PropertyInfo>> entityProperties, Dictionary<Type, IEnumerable<PropertyInfo>> entityListProperties) where T : Entity
		{
			// The visited set holds new Ids only, so this test stops an object that is reached a
			// second time after it has already been given its new Id.
			if (entity == null || visited.Contains(entity.Id))
			{
				return;
			}

			//give new guid to this one
			entity.Id = Guid.NewGuid();
			// Recording the new Id, not the old one, is what makes the check above match when the
			// same object is reached again by another path.
			visited.Add(entity.Id);

			var entityType = entity.GetType();

			//entity
			IEnumerable<PropertyInfo> properties;
			if (entityProperties.ContainsKey(entityType))
			{
				properties = entityProperties[entityType];
			}
			else
			{

				properties = entityType.GetProperties().Where(p => typeof(Entity).IsAssignableFrom(p.PropertyType)).ToList();
				entityProperties.Add(entityType, properties);
			}

			foreach (var p in properties)
			{
				ReplaceGuidsImp(p.GetValue(entity) as Entity, visited, entityProperties, entityListProperties);
			}

			//entity list
			IEnumerable<PropertyInfo> listProperties;
			if (entityListProperties.ContainsKey(entityType))
			{
				listProperties = entityListProperties[entityType];
			}
			else
			{
				listProperties = entityType.GetProperties().Where(p => typeof(IEnumerable<Entity>).IsAssignableFrom(p.PropertyType)).ToList();
				entityListProperties.Add(entityType, listProperties);
			}

			foreach (var p in listProperties)
			{
				var list = p.GetValue(entity) as IEnumerable<Entity>;
				if (list != null)
				{
					foreach (var e in list)
					{
						ReplaceGuidsImp(e, visited, entityProperties, entityListProperties);
					}
				}
			}
		}

		/// <summary>
		/// 计算引用树的hash
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="hash"></param>
		/// <param name="visited"></param>
		/// <param name="entity"></param>
		/// <returns></returns>
		private static int GetDeepHashCodeImp<T>(int hash, HashSet<Guid> visited, T entity) where T : Entity
		{
			// The visited set is shared across all branches, so an entity reached by several paths
			// adds to the hash only once.
			if (entity == null || visited.Contains(entity.Id))
			{
				return hash;
			}

			//防止循环引用
			visited.Add(entity.Id);

			// properties of Entity
			foreach (var property in entity.GetType().GetProperties().Where(p => typeof(Entity).IsAssignableFrom(p.PropertyType)).ToList())
			{
				// ONLY Entity object
				var propertyObject = property.GetValue(entity);
				if (propertyObject != null)
				{
					// 递归调用检查引用树的hashcode
					var mi = typeof(Helpers).GetMethod("GetDeepHashCodeImp", BindingFlags.Static | BindingFlags.NonPublic)
											.MakeGenericMethod(propertyObject.GetType());
					// The method is invoked through reflection, closed over the child's runtime
					// type. The call returns the running total it received plus its subtree, and
					// that is added to hash again. As a result, the final value depends on the
					// order in which properties and items are visited.
					hash += (int)mi.Invoke(
										 typeof(Helpers),
										 new object[] { hash, visited, propertyObject });
				}
			}

			foreach (var property in entity.GetType().GetProperties().Where(p => typeof(IEnumerable<Entity>).IsAssignableFrom(p.PropertyType)).ToList())
			{
				var enumerable = property.GetValue(entity) as IEnumerable<Entity>;
				if (enumerable != null)
				{
					foreach (var e in enumerable)
					{
						// 递归调用检查引用树的hashcode
						var mi = typeof(Helpers).GetMethod("GetDeepHashCodeImp", BindingFlags.Static | BindingFlags.NonPublic)
												.MakeGenericMethod(e.GetType());
						hash += (int)mi.Invoke(
											 typeof(Helpers),
											 new object[] { hash, visited, e });
					}
				}
			}

			// The entity's own GetHashCode is added last, after all its descendants.
			return hash + entity.GetHashCode();
		}

		/// <summary>
		/// 递归调用替换未初始化的guid
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="entity"></param>
		/// <param name="visited"></param>
		private static void ReplaceDefaultGuidsImp<T>(T entity, List<Entity> visited) where T : Entity
		{
			// List.Contains compares with the entity's Equals and scans the whole list, so each
			// check takes longer as the graph grows.
			if (entity == null || visited.Contains(entity))
			{
				return;
			}

			// Only an Id still at the default Guid is replaced. Existing Ids are kept, whereas
			// ReplaceGuids replaces every one.
			if (entity.Id == default(Guid))
			{
				entity.Id = Guid.NewGuid();
			}

			visited.Add(entity);

			foreach (var property in entity.GetType().GetProperties().Where(p => typeof(Entity).IsAssignableFrom(p.PropertyType)).ToList())
			{
				// ONLY Entity object
				var propertyObject = property.GetValue(entity) as Entity;
				if (propertyObject != null)
				{
					ReplaceDefaultGuidsImp(propertyObject, visited);
				}
			}

			foreach (var property in entity.GetType().GetProperties().Where(p => typeof(IEnumerable<Entity>).IsAssignableFrom(p.PropertyType)).ToList())
			{
				var enumerable = property.GetValue(entity) as IEnumerable<Entity>;
				if (enumerable != null)
				{
					foreach (var e in enumerable)
					{
						ReplaceDefaultGuidsImp(e, visited);
					}
				}
			}
		}

		/// <summary>
		/// 递归给新改的物体改名字
		/// </summary>
		/// <param name="origName"></param>
		/// <param name="newName"></param>
		/// <param name="names"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		private static string Rename(string origName, ref string newName, IEnumerable<string> names, int index)
		{
			// The check is a substring match, so "Plate" also matches "Plate 2". Each round
			// removes the current candidate from a copy of the names and tries origName with the
			// next index. The final name is passed back through the ref parameter. For example,
			// "A" against ["A","B"] becomes "A (1)" when index starts at 1.
			IList<string> namesList = names as IList<string> ?? names.ToList();
			string checkName = newName;
			// if more than one, then rename.
			if (namesList.Any(str => str.Contains(checkName)))
			{
				List<string> renameResult = new List<string>(namesList);
				renameResult.Remove(newName);
				newName = string.Format("{0} ({1})", origName, index++);
				Rename(origName, ref newName, renameResult, index);
			}
			return newName;
		}
	}
}
