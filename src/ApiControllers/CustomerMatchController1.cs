/*
 * Web API controller whose read actions return fixed literal strings and whose POST, PUT and
 * DELETE actions accept input but have empty bodies, so each request gets the same answer whatever
 * is sent.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using TO.Web.Core;

namespace TO.Web.ApiControllers
{
    public class CustomerMatchController1 : ApiController
    {
        // GET api/<controller>
        public IEnumerable<string> Get()
        {
            // Returns the same two literals on every call, without reading any data source.
            return new string[] { "value1", "value2" };
        }

        // GET api/<controller>/5
        public string Get(int id)
        {
            // The id is not read, so every id yields the same string.
            return "value";
        }

        // POST api/<controller>
        public void Post([FromBody]string value)
        {
        }

        // PUT api/<controller>/5
        public void Put(int id, [FromBody]string value)
        {
        }

        // DELETE api/<controller>/5
        public void Delete(int id)
        {
        }
    }
}
