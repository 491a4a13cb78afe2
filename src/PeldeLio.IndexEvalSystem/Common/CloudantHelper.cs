/*
 * Stores each "table" as one JSON document in a Cloudant (CouchDB-style) database, addressed by id
 * relative to the database URL. The constructor builds one HttpClient with the given credentials.
 * The public table methods combine the private Read, Update and Delete requests, and every request
 * blocks on .Result. Before writing, the code reads the current document and copies its "_rev"
 * into the body, because the store needs the current revision to overwrite a document. DeleteTable
 * first rewrites a list document that indexes table names, then removes the table document itself.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PeldeLio.IndexEvalSystem.Model;

namespace PeldeLio.IndexEvalSystem
{
    /// <summary>
    /// Cloudant 文档数据库Curl访问类
    /// </summary>
    public class CloudantHelper
    {
        /// <summary>
        /// Shared by all requests; its BaseAddress ends with "/" so a relative id such as "tables"
        /// resolves inside the database path.
        /// </summary>
        private HttpClient client;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dataBase">数据库名称</param>
        /// <param name="userName">用户名</param>
        /// <param name="password">密码</param>
        public CloudantHelper(string dataBase,string userName,string password)
        {            
            // The handler carries the credentials for server authentication, and userName is also
            // used by CreateHttpClient to pick the account host.
            HttpClientHandler handler = new HttpClientHandler()
            {
                Credentials = new NetworkCredential(userName, password)
            };

            client = CreateHttpClient(handler, userName, dataBase);
        }

        #region 表格接口
        /// <summary>
        /// 对指定表格新增或修改数据
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="doc">要存入的对象</param>
        public void CreateOrUpdateTable<T>(string tableName, T doc)
        {           
            // Serialized from doc's public properties, so a _rev property on doc (as on Tables) is
            // carried along and then replaced below when the document exists.
            JObject json = JObject.FromObject(doc);
            // This read chooses between creating and updating: a 404 lets the PUT create the
            // document, and a success means its _rev must be supplied.
            HttpResponseMessage current = Read(tableName);
            if (current.IsSuccessStatusCode)
            {
                // GetString consumes the response body; current is not read again afterwards.
                json["_rev"] = GetString("_rev", current);
            }
            // Update throws HttpRequestException on any non-success status, for example a conflict
            // if the document changed between the read above and this PUT.
            Update(tableName, json);
        }

        /// <summary>
        /// 读取对应表中的数据，并反序列化为对象
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="tableName">表名</param>
        /// <returns>指定类型的对象</returns>
        public T ReadTable<T>(string tableName) where T : new()
        {
            // Every failure, including JSON errors, is rewrapped with the table name so callers
            // see one exception type.
            try
            {
                HttpResponseMessage result = Read(tableName);
                // A missing document is not treated as an error: the 404 body is deserialized as
                // well, so callers get whatever T that body maps to instead of an exception.
                if (result.StatusCode != HttpStatusCode.NotFound)
                {
                    result.EnsureSuccessStatusCode();
                }
                string jsonResult = result.Content.ReadAsStringAsync().Result;

                return JsonConvert.DeserializeObject<T>(jsonResult);
            }
            catch(Exception ex)
            {
                throw new HttpRequestException(string.Format("读取 {0} 失败", tableName), ex);
            }
        }

        /// <summary>
        /// 从列表中移除指定表格，并删除该表格
        /// </summary>
        /// <param name="listName">列表名</param>
        /// <param name="tableName">表名</param>
        public void DeleteTable(string listName, string tableName)
        {
            // Reads the list document (for example "tables"), whose List names the saved tables.
            Tables tables = ReadTable<Tables>(listName);
            // Removes every entry with that name, so duplicates go too; no match leaves the list
            // unchanged.
            tables.List.RemoveAll(t => t.Name == tableName);
            // The list is saved before the table document is deleted, so the index is updated even
            // when the document itself is absent.
            CreateOrUpdateTable<Tables>(listName, tables);

            // Deleting needs the document's current revision; if the table document cannot be
            // read, nothing more is done.
            HttpResponseMessage current = Read(tableName);
            if (current.IsSuccessStatusCode)
            {
                // The revision just read is sent as the rev query parameter that the delete
                // requires.
                Delete(tableName, GetString("_rev", current));
            }
        }
        #endregion


        #region Http 请求

        /// <summary>
        /// 创建文档
        /// </summary>
        /// <param name="doc">文档</param>
        /// <returns></returns>
        private HttpResponseMessage Create(object doc)
        {
            string json = JsonConvert.SerializeObject(doc);

            return client.PostAsync("", new StringContent(json, Encoding.UTF8, "application/json")).Result;
        }

        /// <summary>
        /// 对应id的文档
        /// </summary>
        /// <param name="id">表名</param>
        /// <returns></returns>
        private HttpResponseMessage Read(string id)
        {
            // id is relative to BaseAddress, so "tables" resolves to the "tables" document inside
            // the database.
            return client.GetAsync(id).Result;
        }

        /// <summary>
        /// 更新文档
        /// </summary>
        /// <param name="id">id</param>
        /// <param name="doc">修改后的对象</param>
        private void Update(string id,object doc)
        {
            string json = JsonConvert.SerializeObject(doc);
            // A PUT to the id both creates and replaces; replacing requires _rev in the body,
            // which CreateOrUpdateTable supplies.
            var result = client.PutAsync(id,new StringContent(json, Encoding.UTF8, "application/json")).Result;
            result.EnsureSuccessStatusCode();
        }

        /// <summary>
        /// 删除文档
        /// </summary>
        /// <param name="id">id</param>
        /// <param name="rev">rev</param>
        /// <returns></returns>
        private HttpResponseMessage Delete(string id, string rev)
        {
            return client.DeleteAsync(id + "?rev=" + rev).Result;
        }
        #endregion


        #region private func
        /// <summary>
        /// 创建httpClient
        /// </summary>
        /// <param name="handler">httpClientHande</param>
        /// <param name="user">user</param>
        /// <param name="database">数据名称</param>
        /// <returns></returns>
        private static HttpClient CreateHttpClient(
            HttpClientHandler handler,
            string user,
            string database)
        {
            // The handler, with its credentials, is used by this client for its whole lifetime.
            var client = new HttpClient(handler);

            // 设置了环境变量 CLOUDANT_URL 时连接该地址（如本机的替身服务）
            string url = Environment.GetEnvironmentVariable("CLOUDANT_URL");
            // Without CLOUDANT_URL, the user name becomes the cloudant.com subdomain and the
            // database name becomes the path. With CLOUDANT_URL set, trailing slashes are trimmed
            // so exactly one "/" separates it from the database name. The final "/" keeps relative
            // ids under the database.
            client.BaseAddress = url == null
                ? new Uri(string.Format("https://{0}.cloudant.com/{1}/", user, database))
                : new Uri(string.Format("{0}/{1}/", url.TrimEnd('/'), database));

            return client;
        }

        /// <summary>
        /// 获取返回的字段内容
        /// </summary>
        /// <param name="propertyName">字段名称</param>
        /// <param name="response">结果集</param>
        /// <returns></returns>
        private static string GetString(string propertyName, HttpResponseMessage response)
        {
            // Get contents of response into a string
            using (var reader = new StreamReader(response.Content.ReadAsStreamAsync().Result))
            {
                // Parses the whole body as one JSON object; callers pass "_rev", which a document
                // read with success carries.
                JObject json = (JObject)JToken.ReadFrom(new JsonTextReader(reader));
                return json[propertyName].Value<string>();
            }
        }
        #endregion

    }
}
