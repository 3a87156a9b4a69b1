// Stand-in for UnityEngine.Assertions (Unity engine, not available here): checks that throw AssertionException, with Unity's null semantics for Objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage)
        {
        }
    }

    public static class Assert
    {
        public static bool raiseExceptions = true;

        static void Fail(string message, string userMessage)
        {
            if (raiseExceptions)
                throw new AssertionException(message, userMessage);
            Debug.LogError(userMessage ?? message);
        }

        static bool IsNullValue(object value) => value is Object o ? o == null : value == null;

        public static void IsTrue(bool condition) => IsTrue(condition, null);

        public static void IsTrue(bool condition, string message)
        {
            if (!condition)
                Fail("Value was False", message);
        }

        public static void IsFalse(bool condition) => IsFalse(condition, null);

        public static void IsFalse(bool condition, string message)
        {
            if (condition)
                Fail("Value was True", message);
        }

        public static void IsNull<T>(T value) where T : class => IsNull(value, null);

        public static void IsNull<T>(T value, string message) where T : class
        {
            if (!IsNullValue(value))
                Fail("Value was not Null: " + value, message);
        }

        public static void IsNotNull<T>(T value) where T : class => IsNotNull(value, null);

        public static void IsNotNull<T>(T value, string message) where T : class
        {
            if (IsNullValue(value))
                Fail("Value was Null", message);
        }

        public static void AreEqual<T>(T expected, T actual) => AreEqual(expected, actual, null);

        public static void AreEqual<T>(T expected, T actual, string message)
        {
            if (!Equal(expected, actual))
                Fail("Values are not equal. Expected: " + expected + " == " + actual, message);
        }

        public static void AreNotEqual<T>(T expected, T actual) => AreNotEqual(expected, actual, null);

        public static void AreNotEqual<T>(T expected, T actual, string message)
        {
            if (Equal(expected, actual))
                Fail("Values are equal. Expected: " + expected + " != " + actual, message);
        }

        static bool Equal<T>(T a, T b) =>
            a is Object || b is Object ? (a as Object) == (b as Object) : EqualityComparer<T>.Default.Equals(a, b);
    }
}
