/*
 * Holds a process-wide object list and title, both starting empty, that any caller can read or
 * change.
 */
using RestSharp;
using System;
using System.Collections.Generic;

namespace Common
{
    public static class Dump
    {
        static Dump()
        {
            batchList = new List<Object>();
            batchTitle = "";
        }
        public static List<Object> batchList;
        public static string batchTitle;
    }
}
