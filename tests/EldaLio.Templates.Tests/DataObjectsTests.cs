using System;
using System.IO;
using EldaLio.Framework.Services;
using EldaLio.Framework.Templates;
using Xunit;

// The generation tests share the services, the third-party paths and the PostgreSQL schema: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EldaLio.Templates.Tests
{
	/// <summary>
	/// The data objects of a generated BO project, read from its code as the ASP.NET wizard gets them.
	/// </summary>
	public class DataObjectsTests : IDisposable
	{
		private readonly BOLayerGenerationTests _bo = new BOLayerGenerationTests();

		[Fact]
		public void GetDataObjectsReadsClassesPropertiesAndReferencesFromTheCode()
		{
			ServiceManager.Services.AddService<ICodeService>(new CodeService());
			_bo.WorkBench.Build(_bo.Project, true);
			string tutorFile = Path.Combine(_bo.Project.GenerationDirectory, "BO", "Tutor.cs");
			System.IO.File.WriteAllText(tutorFile, System.IO.File.ReadAllText(tutorFile).Replace("// #UserCode End [Tutor/ClassBody]",
				"public virtual string Title { get { return Name; } }" + Environment.NewLine + "// #UserCode End [Tutor/ClassBody]"));

			DataObjectList objects = _bo.Project.GetDataObjects();

			Assert.Equal(new[] { "Lesson", "Tutor", "Venue" }, objects.ConvertAll(o => o.Name));
			DataObject lesson = objects[0];
			DataObject tutor = objects[1];
			Assert.Equal("Shop.Lesson", lesson.FullName);
			Assert.Equal(new[] { "Lesson_id", "Tutor_id", "Held_Date", "Held_Time", "Held", "Venue_id", "Tutor", "Venue" }, lesson.DataProperties.ConvertAll(p => p.Name));
			IDataProperty id = lesson.DataProperties["Lesson_id"];
			Assert.True(id.Column.IsPrimaryKey);
			Assert.Equal(typeof(int), id.PropertyType);
			Assert.False(id.CanBeWrite);
			IDataProperty held = lesson.DataProperties["Held"];
			Assert.Equal(typeof(DateTime), held.PropertyType);
			Assert.True(held.Column.IsNullable.Value);
			Assert.False(lesson.DataProperties["Tutor_id"].Column.IsNullable.Value);

			DataPropertyObjectReference toTutor = (DataPropertyObjectReference)lesson.ObjectProperties[0];
			Assert.Same(tutor, toTutor.ReferencedObject);
			Assert.False(toTutor.IsCollection);
			var join = _bo.Project.GetRelatedProperties(toTutor)[0];
			Assert.Same(lesson.DataProperties["Tutor_id"], join.Key);
			Assert.Same(tutor.DataProperties["Id"], join.Value);
			DataPropertyObjectReference lessons = (DataPropertyObjectReference)tutor.DataProperties["Lesson"];
			Assert.Same(lesson, lessons.ReferencedObject);
			Assert.True(lessons.IsCollection);

			IDataProperty title = tutor.DataProperties["Title"];
			Assert.True(title.IsVirtual);
			Assert.Equal("string", title.PropertyTypeName);
			Assert.Equal(new[] { "Id", "Name", "Title" }, tutor.SimpleProperties.ConvertAll(p => p.Name));
		}

		public void Dispose()
		{
			_bo.Dispose();
		}
	}
}
