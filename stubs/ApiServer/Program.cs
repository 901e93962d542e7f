// 账号与订单服务器替身的入口：默认监听 http://localhost:5080
ApiServer.StubServer.Build(args).Run();
